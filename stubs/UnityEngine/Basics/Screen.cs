// Stand-in for the Unity engine: Screen, a landscape phone screen of 1920 x 1080 (not the real engine).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }
}
