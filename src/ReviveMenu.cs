/*
 * Offers the player a revive after death, paid in rubies or earned by watching an ad, before a
 * countdown runs out. Show opens the menu, and Init wires the buttons, enables the free button
 * only when the ad cooldown has passed and an ad is loaded, and logs an analytics event. Becoming
 * visible starts the RunClock coroutine; running out the clock calls RevivePlayer(false), while a
 * fully watched ad or a successful ruby withdrawal calls it with true. Both paid routes stop the
 * clock while they wait, and a failed or unfinished ad restarts it from the full interval.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class ReviveMenu : Menu <ReviveMenu>
{
	public float intervalInSeconds;
	/// <summary>
	/// Remaining count shown on the clock; RunClock counts it down and OnBackPressed zeroes it to
	/// cut the wait short.
	/// </summary>
	int seconds;
	public Button btnDiamond;
	public Button btnFree;
	public TextMeshProUGUI txtClock;
	public Animator heartAnimator;
	/// <summary>
	/// Shared analytics parameters: Init adds three entries per call and the ad-completion handler
	/// adds seven more, and every event here sends the whole list.
	/// </summary>
	List<Parameter> parameters = new List<Parameter>();

	public static void Show()
	{
		Open();
		Instance.Init();
	}

	public static void Hide()
	{
		Close();
	}

	void OnEnable()
	{

	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	public override void OnMenuBecameVisible()
	{
		// Clears any clock still running before starting a new one, so two countdowns never
		// decrement seconds at the same time.
		StopAllCoroutines();
		StartCoroutine(RunClock());
	}

	void Init()
	{
		// RunClock turns the ruby button off through its enabled flag after a timeout, so it is
		// switched back on here; the free button stays non-interactable unless the ad check below
		// passes.
		btnDiamond.enabled = true;
		btnFree.interactable = false;

		btnDiamond.onClick.AddListener(HandleOnClickDiamond);
		btnFree.onClick.AddListener(HandleOnClickFree);

		// The label is optional; with "N0" a price of 1500 shows as "1,500" in a culture that
		// groups with commas.
		if (btnDiamond.GetComponentInChildren<TextMeshProUGUI>() != null)
		{
			btnDiamond.GetComponentInChildren<TextMeshProUGUI>().text = Finder.Instance.gamePlayerManager.reviveRubys.ToString("N0");
		}

		var totalSeconds = TimeUtilities.GetTotalSeconds2017();
		var deltaTime = totalSeconds - PlayerPrefs.GetInt("revive_ads_last_time", 0);
		// Free revive needs more than ReviveAdsDelayTime seconds since the last ad click (0 if
		// never stored) plus a loaded Unity Ads revive ad; e.g. last click at 1000, now 1400,
		// delay 300 gives 400 > 300, so the button turns on if the ad is loaded.
		if (deltaTime > RemoteSettingsConfig.ReviveAdsDelayTime && Finder.Instance.adsController.IsAdsLoaded(AdPlacement.Revive, AdNetwork.UnityAds))
		{
			btnFree.interactable = true;
		}

		parameters.Add(new Parameter("price_ruby", (long) Finder.Instance.gamePlayerManager.reviveRubys));
		parameters.Add(new Parameter("current_wave", (long) Finder.Instance.gamePlayerManager.waveRoot.CurrentWaveIndex));
		parameters.Add(new Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())));
		OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_END_STAGE_REVIVE, parameters.ToArray());
	}

	IEnumerator RunClock()
	{
		// The countdown restarts from the full interval each time; with an interval of 5 it shows
		// 5, 4, 3, 2, 1, 0, six ticks of one real second, while beatMultiplier climbs from 1.5 to
		// 4 in steps of 0.5.
		seconds = Finder.Instance.gamePlayerManager.intervalRevivingClock;
		float speed = 1f;
		while (seconds >= 0)
		{
			txtClock.text = seconds + string.Empty;
			seconds--;
			speed += 0.5f;
			if (heartAnimator != null)
			{
				heartAnimator.SetFloat("beatMultiplier", speed);
			}
			// A real-time wait, so the countdown keeps running even when the game's time scale is
			// zero.
			yield return new WaitForSecondsRealtime(1f);
		}

		txtClock.text = "0";
		if (heartAnimator != null)
		{
			heartAnimator.SetTrigger("explosion");
		}

		// Both buttons go dead before the two-second explosion, so no purchase or ad can start
		// once the timeout outcome is decided.
		btnDiamond.enabled = false;
		btnFree.enabled = false;
		btnFree.interactable = false;
		yield return new WaitForSecondsRealtime(2f);
		if (heartAnimator != null)
		{
			heartAnimator.enabled = false;
		}

		// The timeout path passes false, unlike Revive, which passes true after a paid or watched
		// revive.
		Hide();
		Finder.Instance.gamePlayerManager.RevivePlayer(false);

		StopAllCoroutines();
	}

	void HandleOnClickFree()
	{
		// The cooldown time is stored at the click, not on completion, so it starts even if the ad
		// fails or is skipped; the clock stops so it cannot time out during the ad.
		btnFree.interactable = false;
		PlayerPrefs.SetInt("revive_ads_last_time", TimeUtilities.GetTotalSeconds2017());
		StopAllCoroutines();
		// The ad callbacks are assigned by replacement before ShowAd, so they are in place when
		// the ad reports back.
		Finder.Instance.adsController.OnAdCompleted = HandleOnReviveEvtCompleted;
		Finder.Instance.adsController.OnAdFailedToLoad = HandleOnVideoFailedToLoad;
		Finder.Instance.adsController.OnAdStarted = HandleOnVideoAdStarted;
		Finder.Instance.adsController.ShowAd(AdPlacement.Revive);

		OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_REVIVE_CLICK_ADS, parameters.ToArray());
	}

	void HandleOnVideoAdStarted(AdNetwork adNetwork, AdPlacement adPlacement)
	{
		StopAllCoroutines();
		OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_ADS_STARTED, adNetwork, adPlacement), parameters.ToArray());
	}

	void HandleOnVideoFailedToLoad(AdNetwork adNetwork, AdPlacement adPlacement)
	{
		// When the ad cannot load, the countdown restarts from the full interval; the free button
		// stays non-interactable from the click, so only rubies or waiting remain.
		StartCoroutine(RunClock());
		OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_ADS_FTL, adNetwork, adPlacement), parameters.ToArray());
	}

	void HandleOnReviveEvtCompleted(AdNetwork adNetwork, AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs)
	{
		// The ad outcome is appended to the shared list, so every later event from this menu
		// carries it too.
		parameters.Add(new Parameter("ad_completed_view", adEndedEventArgs.IsCompletedView.ToString()));
		parameters.Add(new Parameter("ad_failed_to_load", adEndedEventArgs.IsFailedToLoad.ToString()));
		parameters.Add(new Parameter("ad_time_watched", adEndedEventArgs.TimeWatched.ToString()));
		parameters.Add(new Parameter("ad_clicked", adEndedEventArgs.WasCallToActionClicked.ToString()));
		parameters.Add(new Parameter("ad_network", adNetwork.ToString()));
		parameters.Add(new Parameter("ad_placement", adPlacement.ToString()));
		parameters.Add(new Parameter("revive_success", adEndedEventArgs.IsCompletedView.ToString()));

		var title = "CONGRATS";
		var message = "You have successfully revived!";
		// An unfinished view shows a notice, with the out-of-tickets text when loading failed,
		// then restarts the clock and returns without reviving.
		if (!adEndedEventArgs.IsCompletedView)
		{
			title = "NOTICE";
			message = "You have to finish watching the movie\nto be rewarded!";
			if (adEndedEventArgs.IsFailedToLoad)
			{
				message = "We have run out of tickets.\nPlease come back tomorrow!";
			}

			new DialogBuilder().SetTitle(title).SetMessage(message).Show();
			StartCoroutine(RunClock());
			OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_ADS, adNetwork, adPlacement, adEndedEventArgs.IsCompletedView), parameters.ToArray());
			return;
		}
		Revive();
		OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_ADS, adNetwork, adPlacement, adEndedEventArgs.IsCompletedView), parameters.ToArray());
	}

	void Revive()
	{
		Hide();
		Finder.Instance.gamePlayerManager.RevivePlayer(true);
	}

	/// <summary>
	/// MoneySystem's withdrawal result: success revives, and any other status offers the bank and
	/// keeps the clock stopped, leaving the menu open.
	/// </summary>
	void OnWithdrawRubysCompleted(Response response)
	{
		if (response.status == MoneySystem.STATUS_SUCCESS)
		{
			Revive();
			OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_GEMS, "true"), parameters.ToArray());
		}
		else
		{
			new DialogBuilder().SetTitle("NOTICE")
							.SetMessage("You don't have enough gems!\nGo and buy some gems now?")
							.SetOnPositiveButtonClick(HandleOnGoBankClick)
							.Show();
			StopAllCoroutines();
			OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_GEMS, "false"), parameters.ToArray());
		}
	}

	void HandleOnGoBankClick()
	{
		BankMenu.Show("revive");
		// When the bank's close callback runs it retries the withdrawal; a second failure does
		// nothing, so the clock stopped below stays stopped.
		Menu<BankMenu>.Instance.OnBankClosed = () =>
		{
			MoneySystem.Instance.WithdrawRubys(Finder.Instance.gamePlayerManager.reviveRubys, (Response response) =>
			{
				if (response.status == MoneySystem.STATUS_SUCCESS)
				{
					Revive();
					OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_GEMS, "true"), parameters.ToArray());
				}
			});
		};

		StopAllCoroutines();
	}

	void HandleOnClickDiamond()
	{
		StopAllCoroutines();
		// A failure in the analytics call is swallowed so the ruby withdrawal below still runs.
		try
		{
			OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_REVIVE_CLICK_GEMS, parameters.ToArray());
		}
		catch (Exception) { }
		
		
		WidthdrawRubys();
	}

	void WidthdrawRubys()
	{
		MoneySystem.Instance.WithdrawRubys(Finder.Instance.gamePlayerManager.reviveRubys, OnWithdrawRubysCompleted);
	}

	public override void OnBackPressed()
	{
		// Back does not close the menu; RunClock shows 0 on its next tick and times out one tick
		// after that.
		seconds = 0;
	}
}
