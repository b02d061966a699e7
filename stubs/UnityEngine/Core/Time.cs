// Stand-in for the Unity engine: Time, driven by EngineLoop's own clock (not the real engine).
namespace UnityEngine
{
    public static class Time
    {
        internal static double scaled, unscaled;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get { return (float)scaled; } }
        public static float unscaledTime { get { return (float)unscaled; } }
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get { return EngineLoop.frame; } }
    }
}
