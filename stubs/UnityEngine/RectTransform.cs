// Stand-in for Unity's UnityEngine.RectTransform (the engine can't be had here); here a plain Component.
namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}
