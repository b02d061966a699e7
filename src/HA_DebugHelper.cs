/*
 * Static pass-throughs to Unity's Debug.Log, LogFormat and LogError, so all logging goes through
 * one place.
 */
using UnityEngine;

public static class HA_DebugHelper
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogFormat(string format, params object[] args)
    {
        Debug.LogFormat(format, args);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
