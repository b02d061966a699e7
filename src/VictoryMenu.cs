/*
 * Drives the victory results screen. Show stores the level results on the singleton and calls
 * Init. Init wires the buttons, starts the counter, combo, health and star animations, enables the
 * double-reward button when the cooldown has passed and an ad is loaded, and sends the win
 * analytics event. The parameters list built in Init is reused by every later button event and
 * grows with ad details in HandleOnX2EvtCompleted. The retry and menu buttons both go through
 * ExitToMenu, which decides between a direct scene load and a finish-level ad. A completed
 * rewarded ad grants the gold and ruby a second time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Facebook.Unity;
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class VictoryMenu : Menu<VictoryMenu>
{
    public float intervalDelayStarEffect = 0.5f;

    public Button btnRetry;
    public Button btnMenu;
    public Button btnX2Coin;
    public string targetRetrySceneName;
    public string targetMenuSceneName;
    public TextMeshProUGUI txtGold;
    public TextMeshProUGUI txtRuby;
    public TextMeshProUGUI txtScore;

    public Animator comboAnimator;
    public Animator bloodAnimator;
    public TextMeshProUGUI txtCombo;
    public TextMeshProUGUI txtBlood;
    public float intervalX2TextEffect;
    public GameObject[] stars;

    private bool isProcessing;
    private bool isBtnCoinDisabled = false;

    private List<Parameter> parameters = new List<Parameter>();

    public static void Show(int score, int combo, int health, int gold, int ruby = 0, int starsCount = 0, bool isComboStar = false,
        bool isHealthStar = false)
    {
        // The fields are set before Init because Init and the coroutines it starts read them.
        Open();
        Instance.gold = gold;
        Instance.ruby = ruby;
        Instance.combo = combo;
        Instance.health = health;
        Instance.score = score;
        Instance.starsCount = starsCount;
        Instance.isComboStar = isComboStar;
        Instance.isHealthStar = isHealthStar;
       
        Instance.Init();
    }

    public static void Hide()
    {
        Close();
    }

    private void Start()
    {
    }

    private void Init()
    {
        btnRetry.onClick.AddListener(HandleBtnRetry);
        // When an IntroController is present, the menu button goes straight to the main menu
        // instead of the equip flow.
        if (!FindObjectOfType<IntroController>())
        {
            btnMenu.onClick.AddListener(HandleBtnMenu);
        }
        else
        {
            btnMenu.onClick.AddListener(GoToMenu);
        }

        btnX2Coin.onClick.AddListener(HandleBtnX2Coin);
        // The button starts disabled and is enabled below only if both the cooldown and the
        // ad-loaded checks pass.
        btnX2Coin.interactable = false;

        // "D7" pads the score to seven digits, so 1234 shows as 0001234.
        Instance.txtScore.GetComponent<NumberCounterEffect>().AddValue(score, 0.5f, "D7");
        Instance.txtGold.GetComponent<NumberCounterEffect>().AddValue(gold, 0.5f);
        Instance.txtRuby.GetComponent<NumberCounterEffect>().AddValue(ruby, 0.5f);

        StartCoroutine(DoComboHealthStarEffect());
        
        // Every star object is activated first; ShowStars then plays the animation only for the
        // earned count.
        for (var i = 0; i < Instance.stars.Length; i++)
        {
            Instance.stars[i].SetActive(true);
        }

        Instance.ShowStars(starsCount);
        
        var now = TimeUtilities.GetTotalSeconds2017();
        // Time since the last x2 click, which HandleBtnX2Coin stores; for example, a stored 1000,
        // a now of 1500 and a delay of 300 give 500, which is enough if a Unity Ads ad is loaded.
        var interval = now - PlayerPrefs.GetInt("x2_ads_last_time", 0);

        if (interval > RemoteSettingsConfig.X2AdsDelayTime && Finder.Instance.adsController.IsAdsLoaded(AdPlacement.X2Victory, AdNetwork.UnityAds))
        {
            btnX2Coin.interactable = true;
        }
        
        Instance.parameters.Add(new Parameter("score", score));
        Instance.parameters.Add(new Parameter("gold", gold));
        Instance.parameters.Add(new Parameter("ruby", ruby));
        Instance.parameters.Add(new Parameter("star", starsCount));
        Instance.parameters.Add(new Parameter("victory", "true"));
        Instance.parameters.Add(new Parameter("current_level", $"level_{PlayerPrefsManager.GetSelectedStage()}_{PlayerPrefsManager.GetSelectedLevel()}"));

        OneTracker.Instance.SetUserProperty("is_victory_last_level", "true");
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_END_STAGE_WIN, Instance.parameters.ToArray());
    }

    /// <summary>
    /// Timeline: combo counts up at 2 seconds; with a combo star its animation plays 0.5 seconds
    /// later and health waits another 1.3 seconds; the health star follows its counter by 0.5
    /// seconds.
    /// </summary>
    private IEnumerator DoComboHealthStarEffect()
    {
        yield return new WaitForSecondsRealtime(2f);
        
        Instance.txtCombo.GetComponent<NumberCounterEffect>().AddValue(combo, 0.5f, "N0");
        
        if (isComboStar)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            comboAnimator.Play("get_star");
            yield return new WaitForSecondsRealtime(1.3f);
        }

        Instance.txtBlood.GetComponent<NumberCounterEffect>().AddValue(health, 0.5f, "N0");
        
        if (isHealthStar)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            bloodAnimator.Play("get_star");
        }
    }

    private void GoToMenu()
    {
        LoadingController.instance.Loading("MainMenu");
        if (FindObjectOfType<IntroController>())
        {
            OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_INTRO_END);
        }
    }

    private bool isShowVideoAds = false;
    public int lastStamp;
    public Text debugClock;

    private void OnEnable()
    {
        // A stored 0 is replaced by the current time, which makes the elapsed time in
        // CheckX2CoinState zero.
        lastStamp = PlayerPrefsManager.GetLastX2Time();
        if (lastStamp == 0)
        {
            lastStamp = TimeUtilities.GetTotalSeconds2017();
        }

        CheckX2CoinState();
    }

    private void UpdateCoinUI(int coin)
    {
        txtGold.GetComponent<NumberCounterEffect>().AddValue(coin, 0.5f);
    }

    /// <summary>
    /// The button is disabled and the click time is saved before the isProcessing check, so even an
    /// ignored click restarts the cooldown that Init reads.
    /// </summary>
    private void HandleBtnX2Coin()
    {
        btnX2Coin.interactable = false;
        PlayerPrefs.SetInt("x2_ads_last_time", TimeUtilities.GetTotalSeconds2017());
        if (isProcessing) return;
        
        float secondsSinceLastX2 = TimeUtilities.GetTotalSeconds2017() - PlayerPrefsManager.GetLastX2Time();
        // The ad is shown only once intervalDelayX2 has passed since the time last saved by
        // SaveCurrentTime.
        if (secondsSinceLastX2 >= Finder.Instance.gamePlayerManager.intervalDelayX2)
        {
            Finder.Instance.adsController.OnAdCompleted = HandleOnX2EvtCompleted;
            Finder.Instance.adsController.ShowAd(AdPlacement.X2Victory);
            // This flag makes ExitToMenu skip the finish-level ad for this screen.
            isShowVideoAds = true;
        }

        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_WIN_CLICK_X2, parameters.ToArray());
    }

    private bool isRewarded;
    
    private void HandleOnX2EvtCompleted(AdNetwork adNetwork, AdPlacement adPlacement,
        AdEndedEventArgs adEndedEventArgs)
    {
        // Once a completed view has been rewarded, later callbacks are ignored; an incomplete view
        // leaves the flag false, so a later callback is still handled.
        if (isRewarded) return;
        isRewarded = adEndedEventArgs.IsCompletedView;
        // These entries are appended on every callback, so they also ride along with any later
        // retry or menu events.
        parameters.Add(new Parameter("ad_completed_view",
            adEndedEventArgs.IsCompletedView.ToString()));
        parameters.Add(new Parameter("ad_failed_to_load",
            adEndedEventArgs.IsFailedToLoad.ToString()));
        parameters.Add(new Parameter("ad_time_watched",
            adEndedEventArgs.TimeWatched.ToString()));
        parameters.Add(new Parameter("ad_clicked",
            adEndedEventArgs.WasCallToActionClicked.ToString()));
        parameters.Add(new Parameter("ad_network",
            adNetwork.ToString()));
        parameters.Add(new Parameter("ad_placement",
            adPlacement.ToString()));
        parameters.Add(new Parameter("x2_success",
            adEndedEventArgs.IsCompletedView.ToString()));

        if (!adEndedEventArgs.IsCompletedView)
        {
            var title = "NOTICE";
            var message = "You have to finish watching the movie\nto be rewarded!";
            // A failed load gets a different message from a view that was abandoned early.
            if (adEndedEventArgs.IsFailedToLoad)
            {
                message = "We have run out of tickets.\nPlease come back tomorrow!";
            }

            new DialogBuilder().SetTitle(title).SetMessage(message).Show();
            
            OneTracker.Instance.TriggerEvent(
                string.Format(FireBaseEvent.EVENT_WIN_X2, adNetwork, adPlacement,
                    adEndedEventArgs.IsCompletedView), parameters.ToArray());
            return;
        }

        // The earned gold and ruby are granted again and the counters rise by the same amounts;
        // for example, 300 gold adds another 300.
        MoneySystem.Instance.AddGolds(gold);
        MoneySystem.Instance.AddRubys(ruby);
        Time.timeScale = 1f;
        lastStamp = TimeUtilities.GetTotalSeconds2017();
        SaveCurrentTime();
        txtGold.GetComponent<NumberCounterEffect>().AddValue(gold, 0.5f);
        txtRuby.GetComponent<NumberCounterEffect>().AddValue(ruby, 0.5f);

        OneTracker.Instance.TriggerEvent(
            string.Format(FireBaseEvent.EVENT_WIN_X2, adNetwork, adPlacement,
                adEndedEventArgs.IsCompletedView), parameters.ToArray());
    }


    void SaveCurrentTime()
    {
        PlayerPrefsManager.SetLastX2Time(lastStamp);
    }

    /// <summary>
    /// This only sets the disabled flag while the cooldown runs; the button is re-enabled only on a
    /// later call made after the flag was set.
    /// </summary>
    private void CheckX2CoinState()
    {
        var nowTimeStamp = TimeUtilities.GetTotalSeconds2017();
        var secondsSinceLastX2 = (nowTimeStamp - lastStamp);
        var x2Time = Finder.Instance.gamePlayerManager.intervalDelayX2;
        if (secondsSinceLastX2 < x2Time)
        {
            isBtnCoinDisabled = true;
        }
        else if (isBtnCoinDisabled)
        {
            isBtnCoinDisabled = false;
            btnX2Coin.interactable = true;
        }
    }


    /// <summary>
    /// Counts the displayed gold from gold up to twice gold in steps of gold/100 each
    /// intervalX2TextEffect; for example, 500 gold moves in steps of 5.
    /// </summary>
    IEnumerator DoX2Coin()
    {
        prevCoin = gold;
        wantedCoin = gold * 2;
        coin = prevCoin;
        yield return new WaitForSecondsRealtime(0.5f);

        while (true)
        {
            UpdateCoinUI();
            yield return new WaitForSecondsRealtime(intervalX2TextEffect);
        }
    }

    void UpdateCoinUI()
    {
        // Integer division, so the step drops all remainders.
        coin += (gold / 100);
        // The display is clamped to wantedCoin, and isProcessing is cleared when the target is
        // reached.
        if (coin >= wantedCoin)
        {
            isProcessing = false;
            CancelInvoke();
            UpdateCoinUI(wantedCoin);
        }
        else
        {
            UpdateCoinUI(coin);
        }
    }

    private void HandleBtnMenu()
    {
        var intent = new Intent(targetMenuSceneName);
        intent.PutExtra("open_menu", "Equip");
        intent.PutExtra("next_level", "true");
        ExitToMenu(intent);
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_NEXT_LEVEL, Instance.parameters.ToArray());
    }

    private void HandleBtnRetry()
    {
        var intent = new Intent(targetRetrySceneName);
        intent.PutExtra("open_menu", "Equip");
        ExitToMenu(intent);
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_RETRY, Instance.parameters.ToArray());
    }

    private void ExitToMenu(Intent intent)
    {
        // Counts finished levels across sessions; with an interval of 3, counts 1 and 2 load the
        // scene directly and count 3 shows the finish-level ad, which then receives the intent.
        // FinishLevelAdsInterval must be nonzero for the modulo.
        var finishLevelContinuously = PlayerPrefsManager.GetInt("finish_level", 0) +
                                      1;
        PlayerPrefsManager.SetInt("finish_level",
            finishLevelContinuously);
        if (isShowVideoAds ||
            finishLevelContinuously %
            RemoteSettingsConfig.FinishLevelAdsInterval != 0)
        {
            SceneLoader.Load(intent, true);
        }
        else
        {
            Finder.Instance.gamePlayerManager.ShowFinishLevelAds(
                intent);
        }
    }

    #region UI

    public void ShowScore(int value)
    {
        txtScore.text = value.ToString("D7");
    }

    public void ShowCoin(int value)
    {
        txtGold.text = value.ToString("N0");
    }

    public void ShowStars(int numb)
    {
        StartCoroutine(_ShowStars(numb));
    }

    /// <summary>
    /// Nothing plays if more stars are requested than exist.
    /// </summary>
    private IEnumerator _ShowStars(int numb)
    {
        if (numb > stars.Length)
            yield break;
        yield return new WaitForSecondsRealtime(intervalDelayStarEffect);
        for (var i = 0; i < numb; i++)
        {
            if (!stars[i].activeInHierarchy)
            {
                stars[i].SetActive(true);
            }

            stars[i].GetComponent<StarAnimController>().Play();
            yield return new WaitForSecondsRealtime(0.3f);
            // Each star adds 5000 score and 200 gold only to the on-screen counters; the gold
            // field used for rewards is unchanged.
            txtScore.GetComponent<NumberCounterEffect>().AddValue(5000, 0.5f, "D7");
            txtGold.GetComponent<NumberCounterEffect>().AddValue(200, 0.5f);
            yield return new WaitForSecondsRealtime(intervalDelayStarEffect);
        }
    }

    /// <summary>
    /// These values come from Show; gold and ruby are also the amounts granted again after a
    /// completed x2 ad.
    /// </summary>
    private int gold;
    private int ruby;
    private int prevCoin;
    private int wantedCoin;
    private int coin;
    private int score;
    private int starsCount;
    private int combo;
    private int health;

    private bool isComboStar;
    private bool isHealthStar;

    public void Reset()
    {
        foreach (var star in stars)
        {
            star.GetComponent<StarAnimController>().Reset();
        }
    }

    #endregion

    private void Update()
    {
    }

    /// <summary>
    /// Empty so the back button has no effect on this screen.
    /// </summary>
    public override void OnBackPressed()
    {
    }
}
