/*
 * Holds the game's tuning values as static properties that any code can read, fills them with
 * built-in defaults when the component starts, and then subscribes to the remote settings update
 * event. Each update overwrites the values from remote keys. Most keys fall back to the current
 * value, so a missing key keeps whatever was last set. Before Start runs, the properties hold
 * plain C# defaults (0, null, false). The first-purchase reward comes from one JSON string rather
 * than separate keys.
 */
using UnityEngine;

public class RemoteSettingsConfig : SingletonBehaviour<RemoteSettingsConfig>
{
    /// <summary>
    /// Static with private setters, so every reader shares one copy and only this component writes
    /// it.
    /// </summary>
    public static int FinishLevelAdsInterval { get; private set; }
    public static int FinishMiniGameAdsInterval { get; private set; }
    public static int CinemaReward { get; private set; }
    public static int MiniGameFreeTurn { get; private set; }
    public static int MiniGameDelayTime { get; private set; }
    public static string PriorityAdNetwork { get; private set; }
    public static string HackCoins { get; private set; }
    public static string HackLevel { get; private set; }
    public static int FirstTimePurchaseGolds { get; private set; }
    public static int FirstTimePurchaseRuby { get; private set; }
    public static int LoginFBRuby { get; private set; }
    public static int InviteFBRuby { get; private set; }
    public static int InviteFBDelay { get; private set; }
    public static int ReviveAdsDelayTime { get; private set; }
    public static int X2AdsDelayTime { get; private set; }
    public static bool AdmobEnable { get; private set; }
    public static bool UnityAdsEnable { get; private set; }
    public static int CinemaDailyView { get; private set; }
    public static int CinemaOpenDelay { get; private set; }

    public static int RateMenuExperimentVariant { get; private set; }
    public static int RateMenuExperimentDelay { get; private set; }

    public static int FirstTimePurchaseDuration { get; private set; }
    public static int FirstTimePurchaseReOpenDuration { get; private set; }

    public static bool InfinityModeEnable { get; private set; }

    private void Start()
    {
        // Defaults are assigned here rather than in initializers, so reads made before Start see
        // 0, null or false.
        FinishLevelAdsInterval = 4;
        FinishMiniGameAdsInterval = 3;
        CinemaReward = 2500;
        CinemaDailyView = 3;
        MiniGameFreeTurn = 3;
        MiniGameDelayTime = 300;
        PriorityAdNetwork = "UnityAds";
        HackCoins = string.Empty;
        HackLevel = string.Empty;
        FirstTimePurchaseGolds = 30000;
        FirstTimePurchaseRuby = 300;
        LoginFBRuby = 50;
        InviteFBRuby = 10;
        // Worked values: 30 * 60 = 1800, 10 * 60 = 600, 3 * 60 = 180.
        InviteFBDelay = 30 * 60;
        ReviveAdsDelayTime = 10 * 60;
        X2AdsDelayTime = 3 * 60;
        AdmobEnable = false;
        UnityAdsEnable = true;
        CinemaOpenDelay = 330;
        RateMenuExperimentVariant = 0;
        RateMenuExperimentDelay = 5;
        // Worked values: 36 * 60 * 60 = 129600 and 8 * 60 * 60 = 28800.
        FirstTimePurchaseDuration = 36*60*60;
        FirstTimePurchaseReOpenDuration = 8 * 60 * 60;
        InfinityModeEnable = true;
        
        // The handler is attached only after every default is set, so an update always starts from
        // filled values.
        RemoteSettings.Updated += RemoteSettingsUpdated;
    }

    private void RemoteSettingsUpdated()
    {
        // Passing the current value as the fallback makes a missing key a no-op, keeping an
        // earlier remote value.
        FinishLevelAdsInterval = RemoteSettings.GetInt("finish_level_ads_interval", FinishLevelAdsInterval);
        FinishMiniGameAdsInterval = RemoteSettings.GetInt("finish_mini_game_ads_interval", FinishMiniGameAdsInterval);
        CinemaReward = RemoteSettings.GetInt("cinema_reward", CinemaReward);
        CinemaOpenDelay = RemoteSettings.GetInt("cinema_open_delay", CinemaOpenDelay);
        CinemaDailyView = RemoteSettings.GetInt("cinema_daily_view", CinemaDailyView);
        MiniGameFreeTurn = RemoteSettings.GetInt("mini_game_free_turn", MiniGameFreeTurn);
        MiniGameDelayTime = RemoteSettings.GetInt("mini_game_delay_time", MiniGameDelayTime);
        PriorityAdNetwork = RemoteSettings.GetString("priority_ad_network", PriorityAdNetwork);
        ReviveAdsDelayTime = RemoteSettings.GetInt("revive_ads_delay", ReviveAdsDelayTime);
        X2AdsDelayTime = RemoteSettings.GetInt("x2_ads_delay", X2AdsDelayTime);
        // These two fall back to fixed literals, not the current value, so a missing key resets
        // them to false and true. Only exactly 1 counts as enabled, so a value of 2 gives false.
        AdmobEnable = RemoteSettings.GetInt("admob_enable", 0) == 1;
        UnityAdsEnable = RemoteSettings.GetInt("unity_ads_enable", 1) == 1;
        RateMenuExperimentVariant = RemoteSettings.GetInt("rate_menu_experiment_variant", RateMenuExperimentVariant);
        RateMenuExperimentDelay = RemoteSettings.GetInt("rate_menu_experiment_delay", RateMenuExperimentDelay);
        InfinityModeEnable = RemoteSettings.GetBool("infinity_mode_enable", InfinityModeEnable);
        LoginFBRuby = RemoteSettings.GetInt("login_fb_ruby", LoginFBRuby);
        InviteFBRuby = RemoteSettings.GetInt("invite_fb_ruby", InviteFBRuby);
        InviteFBDelay = RemoteSettings.GetInt("invite_fb_delay", InviteFBDelay);
        // Unlike the lines above, a missing key resets these to 129600 and 28800 even after an
        // earlier update changed them.
        FirstTimePurchaseDuration  = RemoteSettings.GetInt("first_time_purchase_duration", 36 * 60 * 60);
        FirstTimePurchaseReOpenDuration  = RemoteSettings.GetInt("first_time_purchase_reopen_duration", 8 * 60 * 60);

        #region First Time Purchase
        // The fallback JSON is built from the current values, for example
        // {"gold":30000,"ruby":300}, so a missing key parses back to the same numbers.
        var json = RemoteSettings.GetString("first_time_purchase",
            "{\"gold\":" + FirstTimePurchaseGolds + ",\"ruby\":" + FirstTimePurchaseRuby + "}");
        try
        {
            // Malformed JSON makes FromJson throw, and the catch below then leaves both reward
            // values unchanged.
            var oCoin = JsonUtility.FromJson<OpCoin>(json);
            if (oCoin!=null)
            {
                FirstTimePurchaseGolds = oCoin.gold;
                FirstTimePurchaseRuby = oCoin.ruby;
            }
        }
        catch (System.Exception e)
        {
            // The error is only written out, and the update goes on to the remaining keys.
            System.Console.WriteLine(e);
        }
        #endregion

        #region hack
        // These string keys fall back to the current value, which is empty until a remote value
        // arrives.
        HackCoins = RemoteSettings.GetString("hack_coins", HackCoins);
        HackLevel = RemoteSettings.GetString("hack_level", HackLevel);
        #endregion
    }
}
