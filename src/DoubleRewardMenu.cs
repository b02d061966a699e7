/*
 * Reward-doubling screen shown with base gold and ruby amounts. On open, ShowReward animates the
 * base values and then the doubled values, while Init logs an open event and builds the analytics
 * parameter list. The double button shows a rewarded ad only once a cooldown since the last
 * doubling has passed. The ad callback grants the amounts, records the time, shows a notice dialog
 * and reports the outcome. The caller's OnMenuClosed receives false when the close button is used
 * and true after a fully watched ad.
 */
using Firebase.Analytics;
using PeldaTro;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DoubleRewardMenu : Menu<DoubleRewardMenu>
{
    public Button buttonDouble;
    public Button buttonClose;

    public TextMeshProUGUI message;

    public TextMeshProUGUI goldTxt;
    public TextMeshProUGUI resultGoldTxt;
    public TextMeshProUGUI rubyTxt;
    public TextMeshProUGUI resultRubyTxt;

    public GameObject X2Gold;
    public GameObject X2Ruby;

    /// <summary>
    /// Callback run when the menu closes; the bool tells whether the reward was doubled.
    /// </summary>
    private UnityEngine.Events.UnityAction<bool> OnMenuClosed;
    private int gold;
    private int ruby;
    public int lastStamp = 0;
    private bool isShowVideoAds;
    private bool isBtnCoinDisabled;
    /// <summary>
    /// Set only by a completed view. It makes later ad callbacks return early, so the reward is
    /// granted once.
    /// </summary>
    private bool isRewarded;
    /// <summary>
    /// Shared by Init, the click event and the ad callback, so each later event carries the earlier
    /// entries too.
    /// </summary>
    private List<Parameter> parameters = new List<Parameter>();
    void Start()
    {
        // Start adds the listeners, so the buttons only respond once the component has started.
        if (buttonDouble != null)
            buttonDouble.onClick.AddListener(HandleBtnX2Coin);
        if (buttonClose != null)
            buttonClose.onClick.AddListener(Hide);

        // The x2 markers stay hidden until ShowReward turns them on after its first one-second
        // wait.
        X2Gold.SetActive(false);
        X2Ruby.SetActive(false);
    }

    public static void Show(int gold, int ruby, UnityEngine.Events.UnityAction<bool> OnMenuClosed)
    {
        Menu<DoubleRewardMenu>.Open();
        Menu<DoubleRewardMenu>.Instance.gold = gold;
        Menu<DoubleRewardMenu>.Instance.ruby = ruby;
        Menu<DoubleRewardMenu>.Instance.OnMenuClosed = OnMenuClosed;
        Menu<DoubleRewardMenu>.Instance.Init();
    }

    private void Init()
    {
        StartCoroutine(ShowReward());
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_DOUBLE);
        parameters.Add(new Parameter("gold", gold));
        parameters.Add(new Parameter("ruby", ruby));
        // Level is logged as "level_{stage}_{level}" built from the saved selection, for example
        // stage 2 level 5 gives "level_2_5".
        parameters.Add(new Parameter("current_wave", Finder.Instance.gamePlayerManager.waveRoot.CurrentWaveIndex));
        parameters.Add(new Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())));
    }
    public void Hide()
    {
        // Reports false, meaning no doubling, before the menu closes.
        if (Instance.OnMenuClosed != null)
        {
            Instance.OnMenuClosed(false);
        }
        Menu<DoubleRewardMenu>.Close();
    }

    private void HandleBtnX2Coin()
    {
        // The button is disabled on the first press, even when the cooldown blocks the ad.
        buttonDouble.interactable = false;

        // Seconds elapsed since the last successful doubling, both read from the same second
        // counter.
        var delay = TimeUtilities.GetTotalSeconds2017() - PlayerPrefsManager.GetLastX2Time();

        // If fewer seconds than intervalDelayX2 have passed, no ad is shown, but the click event
        // is still logged.
        if (delay >= Finder.Instance.gamePlayerManager.intervalDelayX2)
        {
            ISAdsManager.Instance.ShowAd(AdPlacement.Rewarded, new AdListenerContainer()
            {
                OnAdCompleted = HandleOnX2EvtCompleted
            });
            isShowVideoAds = true;
        }

        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_DOUBLE_MENU_CLICK, parameters.ToArray());
    }

    private void HandleOnX2EvtCompleted(AdNetwork adNetwork, AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs)
    {
        // After a completed view is rewarded, any further callback for this menu is ignored.
        if (isRewarded) return;
        isRewarded = adEndedEventArgs.IsCompletedView;
        parameters.Add(new Parameter("ad_completed_view", adEndedEventArgs.IsCompletedView.ToString()));
        parameters.Add(new Parameter("ad_failed_to_load", adEndedEventArgs.IsFailedToLoad.ToString()));
        parameters.Add(new Parameter("ad_time_watched", adEndedEventArgs.TimeWatched.ToString()));
        parameters.Add(new Parameter("ad_clicked", adEndedEventArgs.WasCallToActionClicked.ToString()));
        parameters.Add(new Parameter("ad_network", adNetwork.ToString()));
        parameters.Add(new Parameter("ad_placement", adPlacement.ToString()));
        parameters.Add(new Parameter("x2_success", adEndedEventArgs.IsCompletedView.ToString()));

        // The message shows twice the base amounts, for example gold 150 and ruby 2 read as 300
        // golds and 4 rubys.
        string message = string.Format("Congratulation!\nYou are rewarded with {0} golds and {1} rubys", gold * 2, ruby * 2);

        if (!adEndedEventArgs.IsCompletedView)
        {
            message = string.Format("You have to finish watching the movie\nto be rewarded!");
        }

        // Checked after the incomplete-view case, so a load failure's message replaces both
        // earlier messages.
        if (adEndedEventArgs.IsFailedToLoad)
        {
            message = string.Format("We have run out of tickets.\nPlease come back tomorrow!");
        }
        if (adEndedEventArgs.IsCompletedView)
        {
            PlayerPrefs.SetInt("x2_ads_last_time", TimeUtilities.GetTotalSeconds2017());

            // Only the base amounts are added here, once per completed view.
            MoneySystem.Instance.AddGolds(gold);
            MoneySystem.Instance.AddRubys(ruby);
            // The stamp is saved through SaveCurrentTime and starts a new cooldown for the next
            // press.
            lastStamp = TimeUtilities.GetTotalSeconds2017();
            SaveCurrentTime();
        }

        // With the negative button hidden, the positive handler is the usual way out. When the
        // view was incomplete, both handlers leave this menu open.
        new DialogBuilder()
            .SetTitle("NOTICE")            
            .SetMessage(message)
            .SetCancelable(false)
            .ShowNegativeButton(false)
            .SetOnPositiveButtonClick(() =>
            {
                if (adEndedEventArgs.IsCompletedView)
                {
                    if (Menu<DoubleRewardMenu>.Instance.OnMenuClosed != null)
                        Instance.OnMenuClosed(true);
                    Menu<DoubleRewardMenu>.Close();
                }
            })
            .SetOnNegativeButtonClick(() =>
            {
                if (adEndedEventArgs.IsCompletedView)
                {
                    if (Menu<DoubleRewardMenu>.Instance.OnMenuClosed != null)
                        Instance.OnMenuClosed(true);
                    Menu<DoubleRewardMenu>.Close();
                }
            })
            .Show();
        // The event name is formed by formatting the network, placement and completion flag into
        // the FireBaseEvent.EVENT_DOUBLE_GOLD template.
        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_DOUBLE_GOLD, adNetwork, adPlacement, adEndedEventArgs.IsCompletedView), parameters.ToArray());
    }

    private void SaveCurrentTime()
    {
        PlayerPrefsManager.SetLastX2Time(lastStamp);
    }

    /// <summary>
    /// Uses realtime waits, so the sequence still runs when Time.timeScale is 0.
    /// </summary>
    IEnumerator ShowReward()
    {
        Instance.goldTxt.GetComponent<NumberCounterEffect>().AddValue(gold, 0.5f, "N0", true);
        Instance.rubyTxt.GetComponent<NumberCounterEffect>().AddValue(ruby, 0.5f, "N0", true);

        yield return new WaitForSecondsRealtime(1);

        X2Gold.SetActive(true);
        X2Ruby.SetActive(true);

        yield return new WaitForSecondsRealtime(0.5f);

        Instance.resultGoldTxt.GetComponent<NumberCounterEffect>().AddValue(gold * 2, 0.5f, "N0", true);
        Instance.resultRubyTxt.GetComponent<NumberCounterEffect>().AddValue(ruby * 2, 0.5f, "N0", true);
    }

    public override void OnBackPressed() { }
}
