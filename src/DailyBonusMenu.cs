/*
 * Runs the daily bonus dialog, which mixes five features: a once-per-calendar-day reward track, a
 * first-time-purchase offer that is swapped for a mini-game panel after a first purchase, a timed
 * mini-game launch, a Facebook login or invite reward, and in-app purchase buttons with analytics.
 * Show stores the referrer and day count, then Init wires the buttons, fills the texts and starts
 * the Execute coroutine. Execute polls every 0.3 seconds to refresh the claim countdown, the day
 * check marks and the Facebook button. Saved progress lives in PlayerPrefs keys that the handlers
 * read and write. OnBackPressed stops the polling and plays the hide animation before Hide closes
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using UnityEngine.UI.Extensions;
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class DailyBonusMenu : Dialog<DailyBonusMenu> {
	public TopBarMenu topBarMenu;
	public TableLayoutGroup tableLayoutGroup;
	public TextMeshProUGUI dailyBonusMessage;
	public TextMeshProUGUI dailyBonusTime;
	public Button btnDailyBonusClaim;
	public DailyBonusAnim dailyBonusAnim;
    public Button btnFTP;
    public IAPButton[] iapButtons;
    public TextMeshProUGUI txtFTPGolds;
    public TextMeshProUGUI txtFTPRuby;
    public Button btnPlayPunchZombie;
    public Button btnLeaderboard;
    public TextMeshProUGUI txtFBGift;
    public TextMeshProUGUI txtFBMessage;
    public Button btnConnectFacebook;
    public GameObject ftpPanel;
    public GameObject punchZombiePanel;
    /// <summary>
    /// Reward definitions for the days of the track; the day count is wrapped with a modulo over
    /// this array's length, so the track repeats once it is exhausted.
    /// </summary>
    public DailyBonus[] items;

    /// <summary>
    /// Remaining free mini-game turns. Until a value is first written, the remote-config default is
    /// returned.
    /// </summary>
    int FreeTurn
    {
        get
        {
            return PlayerPrefs.GetInt("HALLOWEEN_FREE_TURNS",RemoteSettingsConfig.MiniGameFreeTurn);
        }
        set
        {
            PlayerPrefs.SetInt("HALLOWEEN_FREE_TURNS",value);
        }
    }

    /// <summary>
    /// Seconds since the last recorded mini-game play, with both values measured on the same
    /// TimeUtilities seconds scale.
    /// </summary>
    float TimeSinceLastPlaying
    {
        get
        {
            return TimeUtilities.GetTotalSeconds2017() - PlayerPrefsManager.GetLastHalloweenPlay();
        }
    }

    /// <summary>
    /// Free turns take priority. Only when none are left does the cooldown since the last play
    /// decide whether the mini-game button is enabled.
    /// </summary>
    bool CanPlay
    {
        get
        {
            if(FreeTurn > 0) return true;
            return TimeSinceLastPlaying >= RemoteSettingsConfig.MiniGameDelayTime;
        }
    }

    /// <summary>
    /// Timestamp of the last rewarded invite, on the same seconds scale as GetTotalSeconds2017. It
    /// is written only after an invite names at least one friend.
    /// </summary>
    int InviteFBLastTime
    {
        get
        {
            return PlayerPrefs.GetInt("last_time_invite_fb",0);
        }
        set
        {
            PlayerPrefs.SetInt("last_time_invite_fb",value);
        }
    }

    float TimeSinceLastInviteFB
    {
        get
        {
            return TimeUtilities.GetTotalSeconds2017() - InviteFBLastTime;
        }
    }

    /// <summary>
    /// Gates the invite button until the remote-config delay has elapsed since the last rewarded
    /// invite.
    /// </summary>
    bool CanInviteFB
    {
        get
        {
            return TimeSinceLastInviteFB >= RemoteSettingsConfig.InviteFBDelay;
        }
    }

    /// <summary>
    /// Caller-supplied tag for where the dialog was opened from. It is attached to every analytics
    /// event sent from this dialog.
    /// </summary>
    string referrer = string.Empty;

    /// <summary>
    /// Day count captured when the dialog opened. It is not refreshed after a claim;
    /// CheckClaimBonus reads the live saved count instead.
    /// </summary>
    private int dayX;
    private bool isFirstBonus;

	void Start() {
		try {
			// Screens narrower than 16:9 (aspect below 1.7777778) get a wider first column and
			// narrower others. Any failure, for example no main camera, leaves the layout's
			// existing widths in place.
			tableLayoutGroup.ColumnWidths = Camera.main.aspect < 1.7777778f?new float[] { 410, 340, 350, 340 }:new float[] { 500, 350, 350, 350 };
		} catch (Exception) {
		}

        // These are plain assignments rather than added subscriptions, so opening this dialog
        // replaces whatever purchase callbacks another screen had set.
        InAppPurchaseManager.Instance.OnCompletedPurchasing = OnCompletedPurchasingHandler;
        InAppPurchaseManager.Instance.OnFailedPurchasing = OnFailedPurchasingHandler;
	}

    public static void Show(string referrer) {
        // The saved count of claimed bonuses doubles as the day index. A count of zero means
        // nothing has been claimed yet, which marks this as the first bonus.
        var dayX = PlayerPrefsManager.GetInt("daily_bonus", 0);
        var isFirstBonus = dayX == 0;
        Show(referrer, dayX, isFirstBonus);
    }

    public static void Show(string referrer,int dayX,bool isFirstBonus) {
        // Open must run first so that Instance exists. The fields are then set before Init,
        // because Init reads them for the open event.
        Open();
        Instance.referrer = referrer;
        Instance.dayX = dayX;
        Instance.isFirstBonus = isFirstBonus;
        Instance.Init();
	}

    public void Hide() {
        // Other listeners receive the completion event before the dialog closes.
        EventManager.Instance.TriggerEvent(new EventDailyBonusDone());
        Close();
    }

    Animator anim;
    private void Init() {
        /**
		* Animation
		*/
        anim = GetComponent<Animator>();
        if (anim != null)
        {
            anim.Play("show_menu");
        }
        InitButtons();
        topBarMenu.BtnLeftAction = OnBackPressed;
        topBarMenu.BtnRubyAction = OnRubyButtonClick;
        topBarMenu.BtnGoldAction = OnGoldButtonClick;
        btnLeaderboard.onClick.AddListener(Finder.Instance.googlePlayGame.ShowLeaderboard);
        txtFTPGolds.text = TextUtil.ToString(RemoteSettingsConfig.FirstTimePurchaseGolds);
        txtFTPRuby.text = TextUtil.ToString(RemoteSettingsConfig.FirstTimePurchaseRuby);
        txtFBGift.text = TextUtil.ToString(RemoteSettingsConfig.LoginFBRuby);
        btnPlayPunchZombie.interactable = true;
        // A positive first_time_purchase value means a purchase has been recorded, so the offer
        // panel is replaced by the mini-game panel. Execute repeats this check while the dialog
        // stays open.
        int ftp = PlayerPrefsManager.GetInt("first_time_purchase",0);
        if(ftp>0) {
            ftpPanel.SetActive(false);
            punchZombiePanel.SetActive(true);
        } else {
            ftpPanel.SetActive(true);
        }

        // The interactable flag is set only here, so the button keeps this state until the dialog
        // is initialised again.
        if(!CanPlay) btnPlayPunchZombie.interactable = false;
        // Listeners are cleared before adding, so opening the dialog again does not stack
        // duplicate handlers on the same button.
        btnPlayPunchZombie.onClick.RemoveAllListeners();
        btnPlayPunchZombie.onClick.AddListener(ButtonPlayMiniGame);
        // The polling coroutine is started here and stopped only by OnBackPressed, which calls
        // StopAllCoroutines, or by Unity when the object is disabled.
        StartCoroutine(Execute());
        btnConnectFacebook.onClick.RemoveAllListeners();
        btnConnectFacebook.onClick.AddListener(ButtonFacebookHandler);
        btnDailyBonusClaim.onClick.RemoveAllListeners();
        btnDailyBonusClaim.onClick.AddListener(ButtonDailyBonusClaimHandler);
        // The day and first-bonus flag come from the fields that Show set just before.
        var parameters = new List<Parameter>() {
            new Parameter("day",dayX),
            new Parameter("is_first_day",isFirstBonus.ToString()),
            new Parameter("referrer",referrer)
        };
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_DAILY_BONUS,parameters.ToArray());
    }

    private void InitButtons() {
        for (int i = 0; i < iapButtons.Length; i++)
        {
            int idx = i;
            InAppPurchaseManager.Instance.RegisterIAPButton(iapButtons[idx]);
            OnButtonClickHandler(iapButtons[idx]);
        }
    }

    IEnumerator Execute() {
        // Loops until stopped. It refreshes the panels, the invite state and the claim state so
        // that the countdowns tick and the UI reacts to purchases, logins and claims made while
        // the dialog is open.
        while(true) {
            int ftp = PlayerPrefsManager.GetInt("first_time_purchase",0);
            if(ftp>0) {
                ftpPanel.SetActive(false);
                punchZombiePanel.SetActive(true);
            }
            CheckInviteFB();
            CheckClaimBonus();
            // Uses real time, so the refresh keeps going while Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(0.3f);
        }
    }

    private void ButtonPlayMiniGame() {
        // The play counter is incremented and saved before the scene load starts. The new value is
        // also the one reported to analytics.
        int time = PlayerPrefs.GetInt("minigame_play_time",0);
        PlayerPrefs.SetInt("minigame_play_time",++time);
        // A free turn is consumed if one is left. Otherwise the play relies on the cooldown that
        // CanPlay checked.
        if(FreeTurn > 0) {
            FreeTurn--;
        }
        SceneLoader.Load("MiniGame",true);
        var parameters = new Parameter[] {
            new Parameter("current_level",string.Format("level_{0}_{1}",PlayerPrefsManager.GetSelectedStage(),PlayerPrefsManager.GetSelectedLevel())),
            new Parameter("minigame_play_time",time),
            new Parameter("source","daily_bonus"),
            new Parameter("referrer",referrer)
        };
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_START_MINIGAME,parameters);
    }

    private void ButtonFacebookHandler() {
        var parameters = new List<Parameter>() {
            new Parameter("source","daily_bonus"),
            new Parameter("referrer",referrer)
        };
        if(Finder.Instance.socialManager.IsFBLoggedIn()) {
            Finder.Instance.socialManager.FBInvite((result) => {
                Debug.Log("invite at daily bonus menu");
                // A reward requires no error, no cancellation and a non-empty raw result, and the
                // parsed response must list at least one recipient in to. Otherwise the user is
                // prompted to invite someone, and nothing is granted.
                if(string.IsNullOrEmpty(result.Error) && !result.Cancelled && !string.IsNullOrEmpty(result.RawResult)) {
                    InviteFBResult response = JsonUtility.FromJson<InviteFBResult>(result.RawResult);
                    if(response!=null && !string.IsNullOrEmpty(response.to)) {
                        MoneySystem.Instance.AddRubys(RemoteSettingsConfig.InviteFBRuby);
                        new DialogBuilder()
                        .SetTitle("SUCCESS")
                        .SetMessage(string.Format("Thankyou!\nYou earn {0} rubies!\nInvite more friends, more fun and more free rubies",RemoteSettingsConfig.InviteFBRuby))
                        .SetCancelable(false).Show();
                        // Recording the time starts the cooldown that CheckInviteFB shows on the
                        // button.
                        InviteFBLastTime = TimeUtilities.GetTotalSeconds2017();
                        parameters.Add(new Parameter("friends",response.to));
                    } else {
                        new DialogBuilder()
                        .SetTitle("NOTICE")
                        .SetMessage("Invite at least one friend to be rewarded").Show();
                    }
                }
                // Sent for every invite callback, including failed or cancelled ones. The friends
                // parameter is present only when a reward was granted.
                OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_INVITE_FACEBOOK,parameters.ToArray());
            },string.Empty);
        } else {
            Finder.Instance.socialManager.FBLogin((result) => {
                Debug.Log("log in at daily bonus menu");
                // Login success is judged by the social manager's state after the callback, not by
                // the callback's result object.
                if(Finder.Instance.socialManager.IsFBLoggedIn()) {
                    MoneySystem.Instance.AddRubys(RemoteSettingsConfig.LoginFBRuby);
                    new DialogBuilder()
                    .SetTitle("SUCCESS")
                    .SetMessage(string.Format("Thankyou!\nYou earn {0} rubies!\nInvite your friends to play the game for more free rubies",RemoteSettingsConfig.LoginFBRuby))
                    .SetCancelable(false).Show();
                    parameters.Add(new Parameter("result","success"));
                    if(Finder.Instance.socialManager.facebookUser!=null) {
                        parameters.Add(new Parameter("id",Finder.Instance.socialManager.facebookUser.id));
                        parameters.Add(new Parameter("name",Finder.Instance.socialManager.facebookUser.name));
                    }
                }
                OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_LOGIN_FACEBOOK,parameters.ToArray());
            });
        }
    }
    private void CheckInviteFB() {
        if(!Finder.Instance.socialManager.IsFBLoggedIn()) return;
        // Once the player is logged in, the connect button becomes an invite button and shows the
        // invite reward instead of the login reward.
        btnConnectFacebook.GetComponentInChildren<TextMeshProUGUI>().text = "INVITE\nFRIENDS";
        txtFBGift.text = TextUtil.ToString(RemoteSettingsConfig.InviteFBRuby);
        if(CanInviteFB) {
            btnConnectFacebook.interactable = true;
            txtFBMessage.text = "Invite friends for free gems";
        } else {
            btnConnectFacebook.interactable = false;
            // Remaining cooldown, clamped at zero and shown as minutes and seconds. For example, a
            // 600 s delay with 150 s elapsed leaves 450 s, which displays as "07:30".
            var next = Mathf.Max(0,RemoteSettingsConfig.InviteFBDelay - TimeSinceLastInviteFB);
            var t = TimeSpan.FromSeconds(next);
            var sec = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
            txtFBMessage.text = string.Format("Next time:\n{0}",sec);
        }
    }

    private void ButtonDailyBonusClaimHandler() {
        if(!CanClaim()) return;
        // The modulo picks the reward for this point in the repeating track. For example, with 7
        // items and dayX 9 the reward is items[2].
        int index = dayX % items.Length;
        var daily = items[index];
        // This refresh runs before the claim is saved, so the new check mark and the disabled
        // button appear on the next Execute tick, within about 0.3 s.
        CheckClaimBonus();
        dailyBonusAnim.ShowReward(daily.image,daily.reward);
        ClaimDailyBonus();
        var parameters = new Parameter[] {
            new Parameter("day",dayX),
            new Parameter("is_first_day",isFirstBonus.ToString()),
            new Parameter("referrer",referrer),
            new Parameter("rewarded",string.Format("{0} golds and {1} ruby",daily.reward.gold,daily.reward.ruby))
        };
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_CLAIM_DAILY_BONUS,parameters);
    }

    private bool CanClaim() {
        // Claims are keyed by local calendar date in MMddyyyy form. A claim is allowed whenever
        // the saved date differs from today, so the next claim opens at local midnight, not 24
        // hours after the last one.
        var last = PlayerPrefsManager.GetString("daily_bonus_day",string.Empty);
        var now = DateTime.Now.ToString("MMddyyyy");
        return !last.Equals(now);
    }

    private void ClaimDailyBonus() {
        // Reads the saved count rather than the dayX field, so the stored count is incremented
        // from its current value and stamped with today's date.
        int dayX = PlayerPrefsManager.GetInt("daily_bonus",0);
        string day = DateTime.Now.ToString("MMddyyyy");
        PlayerPrefsManager.SetInt("daily_bonus",dayX+1);
        PlayerPrefsManager.SetString("daily_bonus_day",day);
    }

    private void CheckClaimBonus() {
        var days = tableLayoutGroup.GetComponentsInChildren<DailyBonusItem>();
        // While unclaimed, the saved count equals dayX, so the first dayX % items.Length cells are
        // checked. After a claim the saved count is one higher, so one more cell is checked. For
        // example, with 7 items and dayX 9, 2 cells are checked before the claim and 3 after.
        for(int i=0;i<days.Length;i++) days[i].Checked(i < PlayerPrefsManager.GetInt("daily_bonus",0) - dayX + dayX % items.Length);
        if(CanClaim()) {
            btnDailyBonusClaim.interactable = true;
            dailyBonusMessage.text = "Claim your reward";
            dailyBonusTime.text = "0h 0m 0s";
        } else {
            btnDailyBonusClaim.interactable = false;
            dailyBonusMessage.text = "Next Daily Bonus in";
            // Counts down to the next local midnight. Because the difference is under a day, the
            // hour field stays between 0 and 23.
            var nextClaimTime = DateTime.Now.AddDays(1).Date;
            int diff = Mathf.Max(0,(int) nextClaimTime.Subtract(DateTime.Now).TotalSeconds);
            var t = TimeSpan.FromSeconds(diff);
            dailyBonusTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes,t.Seconds);
        }
    }


    private void OnButtonClickHandler(IAPButton button) {
        // The click is only logged here; the purchase itself is handled by the IAP button and the
        // manager it was registered with.
        button.GetComponent<Button>().onClick.AddListener(()=>{
            Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(button.productId);
            var list = new List<Parameter>() {
                new Parameter("source","daily_bonus"),
                new Parameter("productId",button.productId)
            };
            // Product details are added only when the store manager knows the product. Otherwise
            // only the source and product id are sent.
            if(product != null) {
                            list.Add(new Parameter("transactionID",TextUtil.ToString(product.transactionID)));
                            list.Add(new Parameter("availableToPurchase",TextUtil.ToString(product.availableToPurchase)));
                            list.Add(new Parameter("definition.id",product.definition.id));
                            list.Add(new Parameter("definition.storeSpecificId",TextUtil.ToString(product.definition.storeSpecificId)));
                            list.Add(new Parameter("hasReceipt",TextUtil.ToString(product.hasReceipt)));
                            list.Add(new Parameter("metadata.isoCurrencyCode",TextUtil.ToString(product.metadata.isoCurrencyCode)));
                            list.Add(new Parameter("metadata.localizedPrice",TextUtil.ToString(product.metadata.localizedPrice)));
                            list.Add(new Parameter("metadata.localizedTitle",TextUtil.ToString(product.metadata.localizedTitle)));
                            list.Add(new Parameter("metadata.localizedPriceString",TextUtil.ToString(product.metadata.localizedPriceString)));
                            list.Add(new Parameter("metadata.localizedDescription",TextUtil.ToString(product.metadata.localizedDescription)));
                            list.Add(new Parameter("receipt",TextUtil.ToString(product.receipt)));
                            list.Add(new Parameter("referrer",referrer));
                        }
                        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_BANK_IAP_CLICK,button.productId),list.ToArray());
        });
    }
        
    private void OnCompletedPurchasingHandler(Product product,OpCoin opCoin) {
        // Analytics failures are swallowed so that the thank-you dialog is always shown after a
        // completed purchase.
        try {
            OneTracker.Instance.SetUserProperty("purchased","true");
            var list = new Parameter[] {
                            new Parameter("source","daily_bonus"),
                            new Parameter("transactionID",TextUtil.ToString(product.transactionID)),
                            new Parameter("availableToPurchase",TextUtil.ToString(product.availableToPurchase)),
                            new Parameter("definition.id",product.definition.id),
                            new Parameter("definition.storeSpecificId",TextUtil.ToString(product.definition.storeSpecificId)),
                            new Parameter("hasReceipt",TextUtil.ToString(product.hasReceipt)),
                            new Parameter("metadata.isoCurrencyCode",TextUtil.ToString(product.metadata.isoCurrencyCode)),
                            new Parameter("metadata.localizedPrice",TextUtil.ToString(product.metadata.localizedPrice)),
                            new Parameter("metadata.localizedTitle",TextUtil.ToString(product.metadata.localizedTitle)),
                            new Parameter("metadata.localizedPriceString",TextUtil.ToString(product.metadata.localizedPriceString)),
                            new Parameter("metadata.localizedDescription",TextUtil.ToString(product.metadata.localizedDescription)),
                            new Parameter("receipt",TextUtil.ToString(product.receipt)),
                            new Parameter("reward_gold",TextUtil.ToString(opCoin.gold)),
                            new Parameter("reward_ruby",TextUtil.ToString(opCoin.ruby)),
                            new Parameter("referrer",referrer)
            };
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_BANK_IAP_SUCCESS,product.definition.id),list);
        } catch(Exception) {
        }
        // The reward amounts in opCoin are only logged here; this handler grants nothing itself.
        new DialogBuilder()
        .SetTitle("SUCCESS")
        .SetMessage("Thank you very much for your purchase!")
        .Show();
    }

    private void OnFailedPurchasingHandler(Product product, PurchaseFailureReason reason) {
        try {
                        var list = new Parameter[] {
                            new Parameter("source","daily_bonus"),
                            new Parameter("transactionID",TextUtil.ToString(product.transactionID)),
                            new Parameter("availableToPurchase",TextUtil.ToString(product.availableToPurchase)),
                            new Parameter("definition.id",product.definition.id),
                            new Parameter("definition.storeSpecificId",TextUtil.ToString(product.definition.storeSpecificId)),
                            new Parameter("hasReceipt",TextUtil.ToString(product.hasReceipt)),
                            new Parameter("metadata.isoCurrencyCode",TextUtil.ToString(product.metadata.isoCurrencyCode)),
                            new Parameter("metadata.localizedPrice",TextUtil.ToString(product.metadata.localizedPrice)),
                            new Parameter("metadata.localizedTitle",TextUtil.ToString(product.metadata.localizedTitle)),
                            new Parameter("metadata.localizedPriceString",TextUtil.ToString(product.metadata.localizedPriceString)),
                            new Parameter("metadata.localizedDescription",TextUtil.ToString(product.metadata.localizedDescription)),
                            new Parameter("receipt",TextUtil.ToString(product.receipt)),
                            new Parameter("reason",TextUtil.ToString(reason)),
                            new Parameter("referrer",referrer)
            };
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_BANK_IAP_FAIL,product.definition.id),list);
        } catch(Exception) {
        }
        // An unavailable store gets a hint about free ways to earn currency. Every other failure
        // reason gets a generic retry message.
        if(reason == PurchaseFailureReason.PurchasingUnavailable) {
            new DialogBuilder()
            .SetTitle("EXPENSIVE?")
            .SetMessage("You can earn gold and rubies in the Cinema and \"Punk Zombie\" mini-games")
            .Show();
        } else {
            new DialogBuilder()
            .SetTitle("NOTICE")
            .SetMessage("Oops! Something went wrong!\nPlease try again later!")
            .Show();
        }
    }


    /**
	 * Click events
	 */
        private void OnRubyButtonClick()
        {
            BankMenu.Show("daily_bonus_topbar_ruby");
        }

        private void OnGoldButtonClick()
        {
            BankMenu.Show("daily_bonus_topbar_gold");
        }

        private IEnumerator ExecuteHideAnim()
        {
            var anim = GetComponent<Animator>();
            // The wait is the assumed clip length plus a 0.5 s margin, so Hide runs 1 s of real
            // time after the animation starts.
            var clipLength = 0.5f;
            if (anim != null)
            {
                anim.Play("hide_menu");
            }
            yield return new WaitForSecondsRealtime(clipLength + 0.5f);
            Hide();
        }

        public override void OnBackPressed()
        {
            // This stops the Execute polling loop along with any other coroutine on this
            // component, so nothing refreshes the UI during the hide animation.
            StopAllCoroutines();
            if(dailyBonusAnim!=null) dailyBonusAnim.StopAllAnimations();
            StartCoroutine(ExecuteHideAnim());
        }

        /**
	 * End click events
	 */
}
