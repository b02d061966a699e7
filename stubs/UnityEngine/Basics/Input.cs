// Stand-in for the Unity engine: Input and KeyCode; only keys pressed through PressKey are ever down (not the real engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        F2 = 283,
        F3 = 284,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291
    }

    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> downFrames = new Dictionary<KeyCode, int>();
        private static int lastFrame;

        public static Vector3 mousePosition { get; set; } // setter stand-in only

        // stand-in only: the key is down during the next frame and released (GetKeyUp) in the frame after.
        public static void PressKey(KeyCode key)
        {
            Sync();
            downFrames[key] = Time.frameCount + 1;
        }

        public static bool GetKey(KeyCode key)
        {
            int frame;
            Sync();
            return downFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        // A key is held for one frame only, so it goes down in the frame it is held.
        public static bool GetKeyDown(KeyCode key)
        {
            return GetKey(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int frame;
            Sync();
            return downFrames.TryGetValue(key, out frame) && frame + 1 == Time.frameCount;
        }

        // Forget presses from before a reset of the frame counter.
        private static void Sync()
        {
            if (Time.frameCount < lastFrame)
            {
                downFrames.Clear();
            }
            lastFrame = Time.frameCount;
        }
    }
}
