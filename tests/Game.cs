using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public static class Game
{
    // A reset engine, an empty save in a temp file, nothing passed on from a scene, and the game's scenes:
    // where every test starts.
    public static void Fresh()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "tests_playerprefs_" + Environment.ProcessId + ".json"));
        EngineLoop.Reset();
        UnityEngine.Random.InitState(0);
        PlayerPrefs.DeleteAll();
        SceneLoader.PutExtras(null);
        Scenes.Register();
    }

    // From the map shown: stage 1, level 1, and its equip menu opens.
    public static void OpenLevel1()
    {
        Assert.True(Phone.Click("ButtonStage1"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonLevel1"));
        Phone.Run(1);
    }

    // From the map: stage 1, level 1, start; then the count-down runs out and the first zombies walk in.
    public static void StartLevel()
    {
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        OpenLevel1();
        Assert.True(Phone.Click("ButtonStartGame"));
        Phone.Run(11);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
    }

    public static bool Shown<T>() where T : Menu<T>
    {
        return Menu<T>.Instance != null && Menu<T>.Instance.gameObject.activeInHierarchy;
    }

    // Taps the lowest zombie until none is left or the time is up.
    public static void TapZombies(float seconds)
    {
        for (float t = 0f; t < seconds; t += 0.3f)
        {
            BaseEnemy zombie = UnityEngine.Object.FindObjectsOfType<BaseEnemy>().OrderBy(z => z.transform.position.y).FirstOrDefault();
            if (zombie != null)
            {
                Vector3 screen = Camera.main.WorldToScreenPoint(zombie.transform.position);
                Phone.Tap(screen.x, screen.y);
            }
            Phone.Run(0.3f);
        }
    }
}
