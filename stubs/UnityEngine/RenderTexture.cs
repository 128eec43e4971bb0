// Stand-in for Unity's UnityEngine.RenderTexture (the engine can't be had here); nothing is drawn.
namespace UnityEngine
{
    public class RenderTexture : Object
    {
        public int width, height, depth;
        public bool autoGenerateMips = true;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }
}
