/*
 * Drives AdMob rewarded videos and interstitials for game placements and turns SDK callbacks into
 * the base class's load, start, finish and failure delegates. Init starts the SDK, takes the
 * shared rewarded-video instance and attaches its handlers, while each interstitial load builds a
 * fresh ad object with its own handlers. The load methods record the placement in
 * loadingAdPlacement, which the loaded and failed-to-load handlers report, and the show methods
 * record theirs in currentAdPlacement, which the other handlers report. A rewarded video's reward
 * reports a completed view, and its close reports an unfinished one only when no reward came. An
 * ad that is not ready is reported at once through onAdFailedToLoad instead of being waited for.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdmobAds : AdsNetwork
{
	private const string appId = "YOUR_ADMOB_APP_ID";
	/// <summary>
	/// For a placement missing from this map, TryGetValue yields null, which TextUtil.Empty treats
	/// as having no id, so every method then skips that placement or reports it as failed.
	/// </summary>
	readonly Dictionary<AdPlacement, string> _placementIds = new Dictionary<AdPlacement, string>
	{
     	{ AdPlacement.Default, string.Empty},
		{ AdPlacement.Cinema, "YOUR_CINEMA_AD_UNIT_ID"},
		{ AdPlacement.Revive, "YOUR_REVIVE_AD_UNIT_ID"},
		{ AdPlacement.X2Victory, "YOUR_X2_VICTORY_AD_UNIT_ID"},
		{ AdPlacement.X2GameOver, "YOUR_X2_GAME_OVER_AD_UNIT_ID"},
		{ AdPlacement.FinishLevel, "YOUR_FINISH_LEVEL_AD_UNIT_ID"},
		{ AdPlacement.FinishMiniGame, "YOUR_FINISH_MINI_GAME_AD_UNIT_ID"},
	};

	/// <summary>
	/// These fields are static, so every instance of this component shares the ad objects, and
	/// OnDestroy on any instance detaches both and destroys the interstitial.
	/// </summary>
	private static RewardBasedVideoAd rewardBasedVideo;
	private static InterstitialAd interstitialAd;
	/// <summary>
	/// Set only when an ad is shown and read by the show handlers to tag their report.
	/// </summary>
	private AdPlacement currentAdPlacement;
	private AdPlacement loadingAdPlacement;
	private bool isRewarded;

	protected override void Init()
	{
		MobileAds.Initialize(appId);
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// If the SDK gives no instance, the method stops before onInitializeEvent fires, so
		// listeners never hear that setup finished.
		if(rewardBasedVideo == null)
		{
			Debug.LogError("Admob can not initialize");
			return;
		}

		// Listeners are notified before the handlers below are attached.
		if (onInitializeEvent != null)
		{
			onInitializeEvent();
		}

		// Called when an ad request has successfully loaded.
		rewardBasedVideo.OnAdLoaded += HandleAdLoaded;

		// Called when an ad request failed to load.
		rewardBasedVideo.OnAdFailedToLoad += HandleAdFailedToLoad;

		// Called when an ad is shown.
		rewardBasedVideo.OnAdOpening += HandleAdOpened;

		// The video's start is forwarded to onAdStarted; its opening is not, so it is told once.
		rewardBasedVideo.OnAdStarted += HandleAdStarted;

		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleAdClosed;

		// Called when the ad click caused the user to leave the application.
		rewardBasedVideo.OnAdLeavingApplication += HandleAdLeftApplication;
	}

	public override bool IsAdsLoaded(AdPlacement adPlacement)
	{
		string placementId = "";
		_placementIds.TryGetValue(adPlacement, out placementId);

		// Picks the ad object by the placement's ad type: an interstitial placement needs the
		// current interstitial to exist and be loaded, and any other placement needs the shared
		// rewarded video to be loaded; either way the placement must have a non-blank id.
		return !TextUtil.Empty(placementId) && (adPlacement.GetAdType() == AdType.Interstitial ? interstitialAd != null && interstitialAd.IsLoaded() : rewardBasedVideo != null && rewardBasedVideo.IsLoaded());
	}

	protected override void LoadRewardedVideo(AdPlacement adPlacement)
	{
		string placementId = "";
		_placementIds.TryGetValue(adPlacement, out placementId);

		// With no rewarded-video instance or no id, loading is skipped and no callback fires.
		if (rewardBasedVideo == null || TextUtil.Empty(placementId)) return;

		loadingAdPlacement = adPlacement;
		rewardBasedVideo.LoadAd(CreateAdRequest(placementId), placementId);
	}

	protected override void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true)
	{
		string placementId = "";
		_placementIds.TryGetValue(adPlacement, out placementId);

		// Showing needs an id and an already loaded video; otherwise the failure delegate gets a
		// report with IsFailedToLoad left false, which sets it apart from a real load failure
		// reported by HandleAdFailedToLoad.
		if (rewardBasedVideo == null || TextUtil.Empty(placementId) || !rewardBasedVideo.IsLoaded())
		{
			if (onAdFailedToLoad != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs
				{
					IsCompletedView = false,
					TimeWatched = 0,
					WasCallToActionClicked = false,
				};
				onAdFailedToLoad(adPlacement, adEndedEventArgs);
			}
			return;
		}

		// Recorded before Show so the handlers the show triggers report this placement.
		currentAdPlacement = adPlacement;
		isRewarded = false;
		rewardBasedVideo.Show();
	}

	private void LoadDefaultAds()
	{
		string placementId = "";
		_placementIds.TryGetValue(AdPlacement.Default, out placementId);

		if (rewardBasedVideo == null || TextUtil.Empty(placementId)) return;

		loadingAdPlacement = AdPlacement.Default;
		rewardBasedVideo.LoadAd(CreateAdRequest(placementId), placementId);
	}

	private void ShowDefaultAds(AdPlacement adPlacement)
	{
		string placementId = "";
		_placementIds.TryGetValue(AdPlacement.Default, out placementId);

		if (rewardBasedVideo == null || TextUtil.Empty(placementId))
		{
			if (onAdFailedToLoad != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs
				{
					IsCompletedView = false,
					TimeWatched = 0,
					WasCallToActionClicked = false,
				};
				onAdFailedToLoad(adPlacement, adEndedEventArgs);
			}
			return;
		}

		currentAdPlacement = adPlacement;
		isRewarded = false;
		rewardBasedVideo.Show();
	}

	protected override void LoadInterstitial(AdPlacement adPlacement)
	{
		string placementId = "";
		_placementIds.TryGetValue(adPlacement, out placementId);

		if (TextUtil.Empty(placementId)) return;

		// Each load replaces the previous interstitial and destroys the old native ad first, so
		// the readiness and show checks always look at the newest one.
		if(interstitialAd != null) interstitialAd.Destroy();
		interstitialAd = new InterstitialAd(placementId);

		// Called when the ad is closed.
		interstitialAd.OnAdClosed += HandleInterstitialClosed;

		// Called when an ad request failed to load.
		interstitialAd.OnAdFailedToLoad += HandleAdFailedToLoad;

		// Called when an ad request has successfully loaded.
		interstitialAd.OnAdLoaded += HandleAdLoaded;

		// Called when an ad is shown.
		interstitialAd.OnAdOpening += HandleAdOpened;

		// Called when the ad click caused the user to leave the application.
		interstitialAd.OnAdLeavingApplication += HandleAdLeftApplication;

		// The handlers are attached before the load starts so its loaded or failed callback
		// reaches them.
		loadingAdPlacement = adPlacement;
		interstitialAd.LoadAd(CreateAdRequest(placementId));
	}

	protected override void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true)
	{
		string placementId = "";
		_placementIds.TryGetValue(adPlacement, out placementId);

		// Uses the same failure report as ShowRewardedVideo: an unknown or unloaded interstitial
		// is reported at once with IsFailedToLoad false.
		if (TextUtil.Empty(placementId) || interstitialAd == null || !interstitialAd.IsLoaded())
		{
			if (onAdFailedToLoad != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs
				{
					IsCompletedView = false,
					TimeWatched = 0,
					WasCallToActionClicked = false,
				};
				onAdFailedToLoad(adPlacement, adEndedEventArgs);
			}
			return;
		}

		currentAdPlacement = adPlacement;
		interstitialAd.Show();
	}

	private AdRequest CreateAdRequest(string placementId)
	{
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice("SIMULATOR")             // Simulator.
			.AddExtra("placement_id", placementId)
			.Build();

		return request;
	}

	protected void OnDestroy()
	{
		// The rewarded-video object is the SDK's shared instance, so it is only detached here,
		// while the interstitial this class created is also destroyed.
		if (rewardBasedVideo != null)
		{
			rewardBasedVideo.OnAdLoaded -= HandleAdLoaded;
			rewardBasedVideo.OnAdFailedToLoad -= HandleAdFailedToLoad;
			rewardBasedVideo.OnAdOpening -= HandleAdOpened;
			rewardBasedVideo.OnAdStarted -= HandleAdStarted;
			rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed -= HandleAdClosed;
			rewardBasedVideo.OnAdLeavingApplication -= HandleAdLeftApplication;
		}

		if (interstitialAd != null)
		{
			interstitialAd.OnAdClosed -= HandleInterstitialClosed;
			interstitialAd.OnAdFailedToLoad -= HandleAdFailedToLoad;
			interstitialAd.OnAdLoaded -= HandleAdLoaded;
			interstitialAd.OnAdOpening -= HandleAdOpened;
			interstitialAd.OnAdLeavingApplication -= HandleAdLeftApplication;

			interstitialAd.Destroy();
		}
	}

	private void HandleAdLoaded(object sender, EventArgs args)
	{
		print("Admob ad loaded=" + loadingAdPlacement);

		if (onAdLoaded != null) onAdLoaded(loadingAdPlacement, args);
	}

	private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Admob ad failed to load=" + loadingAdPlacement);

		if (onAdFailedToLoad != null)
		{
			// Load failures set IsFailedToLoad true, unlike the not-ready reports from the show
			// methods, and the SDK's error message is not passed on.
			var adEndedEventArgs = new AdEndedEventArgs
			{
				IsCompletedView = false,
				IsFailedToLoad = true,
				TimeWatched = 0,
				WasCallToActionClicked = false,
			};
			onAdFailedToLoad(loadingAdPlacement, adEndedEventArgs);
		}
	}

	private void HandleAdOpened(object sender, EventArgs args)
	{
		print("Admob ad opened=" + currentAdPlacement);

		if (onAdStarted != null && sender != rewardBasedVideo) onAdStarted(currentAdPlacement, args);
	}

	private void HandleAdStarted(object sender, EventArgs args)
	{
		print("Admob ad started=" + currentAdPlacement);

		if (onAdStarted != null) onAdStarted(currentAdPlacement, args);
	}

	private void HandleAdClosed(object sender, EventArgs args)
	{
		print("Admob ad closed=" + currentAdPlacement);

		// A video rewarded has already been reported as completed; one closed before its reward
		// is reported as an unfinished view.
		if (onAdFinished != null && !isRewarded)
		{
			var adEndedEventArgs = new AdEndedEventArgs
			{
				IsCompletedView = false,
				IsFailedToLoad = false,
				TimeWatched = 0,
				WasCallToActionClicked = false,
			};
			onAdFinished(currentAdPlacement, adEndedEventArgs);
		}
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		print("Admob ad rewarded=" + currentAdPlacement);
		isRewarded = true;

		if (onAdFinished != null)
		{
			var adEndedEventArgs = new AdEndedEventArgs
			{
				IsCompletedView = true,
				IsFailedToLoad = false,
				TimeWatched = 0,
				WasCallToActionClicked = false,
			};
			onAdFinished(currentAdPlacement, adEndedEventArgs);
		}
	}

	private void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("Admob ad left application=" + currentAdPlacement);
	}

	private void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("Admob interstitial ad closed=" + currentAdPlacement);

		// Interstitials get no reward callback, so closing is their only finish report.
		if (onAdFinished != null)
		{
			var adEndedEventArgs = new AdEndedEventArgs
			{
				IsCompletedView = true,
				IsFailedToLoad = false,
				TimeWatched = 0,
				WasCallToActionClicked = false,
			};
			onAdFinished(currentAdPlacement, adEndedEventArgs);
		}
	}
}
