// Stand-in for the Google Play Games plugin: GooglePlayGames.OurUtils.Logger (debug lines to the Unity log when enabled) (not the real plugin).
namespace GooglePlayGames.OurUtils
{
    public class Logger
    {
        public static bool DebugLogEnabled { get; set; }

        public static void d(string msg)
        {
            if (DebugLogEnabled)
            {
                UnityEngine.Debug.Log(" [Play Games Plugin] DEBUG: " + msg);
            }
        }
    }
}
