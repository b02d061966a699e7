/*
 * Checks where a launch from the splash scene lands: a fresh save goes to the tutorial, while
 * saved progress opens the main menu with its gold and rubies on the top bar.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstOpenGoesToTheTutorial()
    {
        Game.Fresh();
        SceneManager.LoadScene("Splash");
        Phone.Run(15);

        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SavedProgressOpensTheMainMenuWithItsGoldAndRubies()
    {
        Game.Fresh();
        PlayerPrefsManager.SetCompletedLevel(2);
        MoneySystem.Instance.AddGolds(12345);
        MoneySystem.Instance.AddRubys(67);
        SceneManager.LoadScene("Splash");
        Phone.Run(15);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        TopBarMenu topBar = MainMenu.Instance.topBarMenu;
        // Gold is formatted with N0, which uses the current culture's separators, so the expected
        // text is built the same way.
        Assert.Equal(12345.ToString("N0"), topBar.buttonGold.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal("67", topBar.buttonRuby.GetComponentInChildren<TextMeshProUGUI>().text);
    }
}
