/*
 * Adapts the Unity Ads SDK to the AdsNetwork callbacks by mapping each AdPlacement to a Unity Ads
 * placement id. Loads only report success when an id is mapped. Shows check Advertisement.IsReady,
 * call Advertisement.Show and remember the placement in currentAdPlacement, so that
 * HandleShowResult can turn the SDK's result into onAdFinished or onAdFailedToLoad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : AdsNetwork
{
	/// <summary>
	/// A placement missing from this map leaves placementId null after TryGetValue, and every
	/// lookup passes the result through TextUtil.Empty before using it.
	/// </summary>
	readonly Dictionary<AdPlacement, string> _placementIds;

	const string gameId = "YOUR_UNITY_ADS_GAME_ID";

	/// <summary>
	/// The show methods and HandleShowResult share this field because the result callback carries
	/// no placement; a second show made before the first result arrives overwrites it.
	/// </summary>
	AdPlacement currentAdPlacement;

	public UnityAds()
	{
		_placementIds = new Dictionary<AdPlacement, string>
		{
			{ AdPlacement.Default, "rewardedVideo" },
			{ AdPlacement.Cinema, "cinema" },
			{ AdPlacement.Revive, "revive" },
			{ AdPlacement.X2Victory, "x2Victory" },
			{ AdPlacement.X2GameOver, "x2GameOver" },
			{ AdPlacement.FinishLevel, "finishLevel" }
		};
	}

	protected override void Init()
	{
		// The SDK is only initialized where it is supported, but onInitializeEvent fires either
		// way.
		if (Advertisement.isSupported)
		{
			Advertisement.Initialize(gameId);
		}

		if (onInitializeEvent != null)
		{
			onInitializeEvent();
		}
	}

	public override bool IsAdsLoaded(AdPlacement adPlacement)
	{
		string placementId;
		_placementIds.TryGetValue(adPlacement, out placementId);
		return !TextUtil.Empty(placementId) && Advertisement.IsReady(placementId);
	}

	/// <summary>
	/// Requests nothing from the SDK; any mapped placement is reported loaded at once, and
	/// readiness is left to IsAdsLoaded and the show methods.
	/// </summary>
	protected override void LoadRewardedVideo(AdPlacement adPlacement)
	{
		string placementId;
		_placementIds.TryGetValue(adPlacement, out placementId);
		if (TextUtil.Empty(placementId)) { return; }

		if (onAdLoaded != null)
		{
			onAdLoaded(adPlacement, new System.EventArgs());
		}
	}

	protected override void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true)
	{
		string placementId;
		_placementIds.TryGetValue(adPlacement, out placementId);
		// When no id is mapped or no ad is ready, onAdFailedToLoad fires. Then, if isShowDefault
		// is true, the Default placement's id is shown in its place, while the callbacks still
		// report the requested placement.
		if (TextUtil.Empty(placementId) || !Advertisement.IsReady(placementId))
		{
			if (onAdFailedToLoad != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs()
				{
					IsCompletedView = false,
					TimeWatched = 0,
					WasCallToActionClicked = false
				};
				onAdFailedToLoad(adPlacement, adEndedEventArgs);
			}
			if (isShowDefault)
				ShowDefaultAds(adPlacement);
			return;
		}

		currentAdPlacement = adPlacement;
		var options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show(placementId, options);
		// onAdStarted fires right after Show is called, not from an SDK callback.
		if (onAdStarted != null)
		{
			onAdStarted(adPlacement, new System.EventArgs());
		}
	}

	void LoadDefaultAds()
	{
		string placementId;
		_placementIds.TryGetValue(AdPlacement.Default, out placementId);
		if (TextUtil.Empty(placementId)) { return; }
		if (onAdLoaded != null)
		{
			onAdLoaded(AdPlacement.Default, new System.EventArgs());
		}
	}

	void ShowDefaultAds(AdPlacement adPlacement)
	{
		string placementId;
		_placementIds.TryGetValue(AdPlacement.Default, out placementId);
		if (TextUtil.Empty(placementId))
		{
			if (onAdFailedToLoad != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs()
				{
					IsCompletedView = false,
					TimeWatched = 0,
					WasCallToActionClicked = false
				};
				onAdFailedToLoad(adPlacement, adEndedEventArgs);
			}
			return;
		}

		currentAdPlacement = adPlacement;
		var options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show(placementId, options);
		if (onAdStarted != null)
		{
			onAdStarted(adPlacement, new System.EventArgs());
		}
	}

	protected override void LoadInterstitial(AdPlacement adPlacement)
	{
		string placementId;
		_placementIds.TryGetValue(adPlacement, out placementId);
		if (TextUtil.Empty(placementId)) { return; }

		if (onAdLoaded != null)
		{
			onAdLoaded(adPlacement, new System.EventArgs());
		}
	}

	/// <summary>
	/// Runs the same checks as ShowRewardedVideo, but a failure never falls back to the Default
	/// placement, whatever isShowDefault says.
	/// </summary>
	protected override void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true)
	{
		string placementId;
		_placementIds.TryGetValue(adPlacement, out placementId);
		if (TextUtil.Empty(placementId) || !Advertisement.IsReady(placementId))
		{
			if (onAdFailedToLoad != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs()
				{
					IsCompletedView = false,
					TimeWatched = 0,
					WasCallToActionClicked = false
				};
				onAdFailedToLoad(adPlacement, adEndedEventArgs);
			}
			return;
		}

		currentAdPlacement = adPlacement;
		var options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show(placementId, options);
		if (onAdStarted != null)
		{
			onAdStarted(adPlacement, new System.EventArgs());
		}
	}

	protected void OnDestroy()
	{

	}

	/// <summary>
	/// Finished and Skipped both go to onAdFinished and differ only in IsCompletedView; Failed goes
	/// to onAdFailedToLoad with IsFailedToLoad true. TimeWatched is always 0 here, and any other
	/// result raises nothing.
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			print("Unity ad finished=" + currentAdPlacement);
			if (onAdFinished != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs()
				{
					IsCompletedView = true,
					IsFailedToLoad = false,
					TimeWatched = 0,
					WasCallToActionClicked = false
				};
				onAdFinished(currentAdPlacement, adEndedEventArgs);
			}
		}
		else if (result == ShowResult.Skipped)
		{
			print("Unity ad skipped=" + currentAdPlacement);

			if (onAdFinished != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs()
				{
					IsCompletedView = false,
					IsFailedToLoad = false,
					TimeWatched = 0,
					WasCallToActionClicked = false
				};
				onAdFinished(currentAdPlacement, adEndedEventArgs); // invokes callback
			}
		}
		else if (result == ShowResult.Failed)
		{
			print("Unity ad failed to load=" + currentAdPlacement);
			if (onAdFailedToLoad != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs()
				{
					IsCompletedView = false,
					IsFailedToLoad = true,
					TimeWatched = 0,
					WasCallToActionClicked = false
				};
				onAdFailedToLoad(currentAdPlacement, adEndedEventArgs);
			}
		}
	}
}
