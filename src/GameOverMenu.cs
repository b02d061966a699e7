/*
 * Game over screen. Show opens the menu, stores score, gold and ruby, then Init rebinds the two
 * buttons and writes the numbers. Retry and Menu each build an Intent for their scene with an
 * "open_menu" extra and leave through ExitToMenu. ExitToMenu counts ended levels in player prefs
 * and, on every multiple of the remote interval, shows an ad instead of loading directly.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenu : Menu<GameOverMenu>
{
    public Button btnRetry;
    public Button btnMenu;
    public string targetRetrySceneName;
    public string targetMenuSceneName;
    public TextMeshProUGUI txtScore;
    public TextMeshProUGUI txtGold;
    public TextMeshProUGUI txtRuby;

    private int score;
    private int gold;
    private int ruby;

    // The earnings are already in the wallet and the record saved when this shows; it only reports them.
    public static void Show(int score, int gold, int ruby)
    {
        // Open comes first because Instance may be null until the menu is created.
        Open();
        Instance.score = score;
        Instance.gold = gold;
        Instance.ruby = ruby;

        Instance.Init();
    }

    public static void Hide()
    {
        Close();
    }

    private void Init()
    {
        // The same instance can be shown again, so listeners are cleared before adding to keep one
        // handler per click.
        btnRetry.onClick.RemoveAllListeners();
        btnRetry.onClick.AddListener(HandleBtnRetry);
        btnMenu.onClick.RemoveAllListeners();
        btnMenu.onClick.AddListener(HandleBtnMenu);

        // D7 pads to seven digits: 1234 shows as 0001234.
        txtScore.text = score.ToString("D7");
        // N0 adds group separators and no decimals: 12500 shows as 12,500.
        txtGold.text = gold.ToString("N0");
        txtRuby.text = ruby.ToString("N0");
    }

    private void HandleBtnRetry()
    {
        var intent = new Intent(targetRetrySceneName);
        intent.PutExtra("open_menu", "Equip");
        ExitToMenu(intent);
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_RETRY);
    }

    private void HandleBtnMenu()
    {
        var intent = new Intent(targetMenuSceneName);
        intent.PutExtra("open_menu", "Stage");
        ExitToMenu(intent);
    }

    // Shares the finished-level count with the victory menu, so every few ended levels show an ad.
    private void ExitToMenu(Intent intent)
    {
        var finishLevelContinuously = PlayerPrefsManager.GetInt("finish_level", 0) + 1;
        PlayerPrefsManager.SetInt("finish_level", finishLevelContinuously);
        // With an interval of 3, counts 1 and 2 load the scene directly and count 3 shows the ad.
        if (finishLevelContinuously % RemoteSettingsConfig.FinishLevelAdsInterval != 0)
        {
            SceneLoader.Load(intent, true);
        }
        else
        {
            Finder.Instance.gamePlayerManager.ShowFinishLevelAds(intent);
        }
    }

    /// <summary>
    /// Left empty, so the back button does nothing on this screen.
    /// </summary>
    public override void OnBackPressed()
    {
    }
}
