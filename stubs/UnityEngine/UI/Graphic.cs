// Stand-in for Unity's UnityEngine.UI.Graphic (the engine can't be had here); nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public RectTransform rectTransform
        {
            get
            {
                var rect = GetComponent<RectTransform>();
                return rect != null ? rect : gameObject.AddComponent<RectTransform>();
            }
        }

        public virtual void SetNativeSize()
        {
        }
    }
}
