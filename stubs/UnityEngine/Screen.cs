// Stand-in for Unity's UnityEngine.Screen (the engine can't be had here); the size is settable.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
