/*
 * Forwards messages to Unity's console only while AdsController.DEBUG is true; otherwise both
 * calls return silently.
 */
using UnityEngine;


namespace PeldaTro
{
    public class Debugger
    {
        public static void Log(string message)
        {
            if (AdsController.DEBUG == false)
                return;

            UnityEngine.Debug.Log(message);
        }

        public static void LogError(string message)
        {
            // Errors are suppressed by the same flag, not just ordinary log messages.
            if (AdsController.DEBUG == false)
                return;

            UnityEngine.Debug.LogError(message);
        }
    }
}
