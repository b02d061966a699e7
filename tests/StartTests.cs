using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    // A reset engine, an empty save in a temp file, and the game's scenes.
    static void Fresh()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "start_tests_playerprefs.json"));
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Register();
    }

    [Fact]
    public void FirstOpenGoesToTheTutorial()
    {
        Fresh();
        SceneManager.LoadScene("Splash");
        Phone.Run(15);

        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SavedProgressOpensTheMainMenuWithItsGoldAndRubies()
    {
        Fresh();
        PlayerPrefsManager.SetCompletedLevel(2);
        MoneySystem.Instance.AddGolds(12345);
        MoneySystem.Instance.AddRubys(67);
        SceneManager.LoadScene("Splash");
        Phone.Run(15);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        TopBarMenu topBar = MainMenu.Instance.topBarMenu;
        Assert.Equal(12345.ToString("N0"), topBar.buttonGold.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal("67", topBar.buttonRuby.GetComponentInChildren<TextMeshProUGUI>().text);
    }
}
