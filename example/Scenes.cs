// The game's scenes by name and build index, each with the builder that stands in for its scene file.
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene("Splash", 0, SplashScene.Build);
        SceneManager.RegisterScene("Loading", 1, LoadingScene.Build);
        SceneManager.RegisterScene("MainMenu", 2, MainMenuScene.Build);
        SceneManager.RegisterScene("Tutorial", 3, TutorialScene.Build);
        SceneManager.RegisterScene("GamePlay", 4, GamePlayScene.Build);
        SceneManager.RegisterScene("MiniGame", 5, MiniGameScene.Build);
        SceneManager.RegisterScene("ComboMode", 6, ComboModeScene.Build);
    }
}
