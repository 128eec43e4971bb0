// Stand-in for Unity's UnityEngine.UI.Image (the engine can't be had here).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
