// Stand-in for Unity's UnityEngine.Time (the engine can't be had here): a simulated clock.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Simulation.now;
        public static float realtimeSinceStartup => time;
        public static float deltaTime { get; internal set; } = Simulation.FrameTime;
        public static float fixedDeltaTime { get; } = 0.02f;
        public static int frameCount { get; internal set; }
    }
}
