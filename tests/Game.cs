using System;
using System.IO;
using UnityEngine;

public static class Game
{
    // A reset engine, an empty save in a temp file, nothing passed on from a scene, and the game's scenes:
    // where every test starts.
    public static void Fresh()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "tests_playerprefs_" + Environment.ProcessId + ".json"));
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        SceneLoader.PutExtras(null);
        Scenes.Register();
    }
}
