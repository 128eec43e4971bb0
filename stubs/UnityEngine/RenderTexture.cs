// Stand-in for Unity's UnityEngine.RenderTexture (the engine can't be had here); nothing is drawn.
namespace UnityEngine
{
    public class RenderTexture : Object
    {
        public int width, height;
        public bool autoGenerateMips = true;

        public RenderTexture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }
}
