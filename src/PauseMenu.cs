using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : Menu<PauseMenu>
{
    public Button btnResume;
    public Button btnHome;
    public string targetMenuSceneName = "MainMenu";

    void Start()
    {
        btnResume.onClick.AddListener(Resume);
        btnHome.onClick.AddListener(GoHome);
    }

    public static void Show()
    {
        Open();
    }

    public static void Hide()
    {
        Close();
    }

    private void Resume()
    {
        Hide();
        Finder.Instance.gamePlayerManager.ShowPauseMenu(false);
    }

    // Leaving drops what was picked up in this level: it reaches the wallet only at game over or win.
    private void GoHome()
    {
        Time.timeScale = 1;

        var intent = new Intent(targetMenuSceneName);
        intent.PutExtra("open_menu", "Stage");
        SceneLoader.Load(intent, true);
    }

    public override void OnBackPressed()
    {
        Resume();
    }
}
