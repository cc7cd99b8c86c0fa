// Stand-in for Unity's Time (UnityEngine): simulated clock, one frame = 1/60 s, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = (float)PlayerLoop.FrameTime;
        public static float deltaTime => PlayerLoop.inFixed ? fixedDeltaTime : (float)(PlayerLoop.FrameTime * timeScale);
        public static float unscaledDeltaTime => (float)PlayerLoop.FrameTime;
        public static float time => (float)PlayerLoop.time;
        public static float unscaledTime => (float)PlayerLoop.unscaledTime;
        /// <summary>
        /// Simulated frame time, unlike Unity's real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup => (float)PlayerLoop.unscaledTime;
        public static int frameCount => PlayerLoop.frameCount;
    }
}
