// Stand-in for Unity's UnityEngine.SpriteRenderer (the engine can't be had here); nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}
