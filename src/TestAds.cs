/*
 * Acts as an ad network by relaying the static events of the AdsTest component on an instantiated
 * PeldaTro prefab into the AdsNetwork callbacks. Init creates the instance and subscribes, and
 * OnDestroy unsubscribes so the static events stop calling into a destroyed component; every load
 * is reported as succeeding at once.
 */
using System;
using UnityEngine;

public class TestAds : AdsNetwork
{
	public GameObject PeldaTro;

	AdsTest peldaTro;

	protected override void Init()
	{
		if (onInitializeEvent != null)
		{
			onInitializeEvent();
		}
		peldaTro = Instantiate(PeldaTro).GetComponent<AdsTest>();
		AdsTest.onAdStartedEvent += OnAdStartedEventHandler;
		AdsTest.adPlayableEvent += OnAdPlayableEventHandler;
		AdsTest.onAdFinishedEvent += OnAdFinishedEventHandler;
	}

	void OnAdStartedEventHandler(AdPlacement adPlacement)
	{
		if (onAdStarted != null)
		{
			onAdStarted(adPlacement, new EventArgs());
		}
	}

	/// <summary>
	/// Ignores the placement, and needs Init to have run first, since peldaTro is assigned there.
	/// </summary>
	public override bool IsAdsLoaded(AdPlacement adPlacement)
	{
		return peldaTro.AdLoaded();
	}
	/// <summary>
	/// A playable report becomes onAdLoaded; an unplayable one becomes onAdFailedToLoad with
	/// IsFailedToLoad true.
	/// </summary>
	void OnAdPlayableEventHandler(AdPlacement adPlacement, bool playable)
	{
		if (playable == true)
		{
			if (onAdLoaded != null)
			{
				onAdLoaded(adPlacement, new EventArgs());
			}
		}
		else
		{
			if (onAdFailedToLoad != null)
			{
				var adEndedEventArgs = new AdEndedEventArgs()
				{
					IsCompletedView = false,
					IsFailedToLoad = true,
					TimeWatched = 0,
					WasCallToActionClicked = false
				};
				onAdFailedToLoad(adPlacement, adEndedEventArgs);
			}
		}
	}

	/// <summary>
	/// After each finished ad, LoadRewardedVideo reports the same placement loaded again straight
	/// away.
	/// </summary>
	void OnAdFinishedEventHandler(AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs)
	{
		if (onAdFinished != null)
		{
			onAdFinished(adPlacement, adEndedEventArgs);
		}
		LoadRewardedVideo(adPlacement);
	}

	protected override void LoadRewardedVideo(AdPlacement adPlacement)
	{
		if (onAdLoaded != null)
		{
			onAdLoaded(adPlacement, new System.EventArgs());
		}
	}

	protected override void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true)
	{
		peldaTro.Show(adPlacement);
	}

	protected override void LoadInterstitial(AdPlacement adPlacement)
	{
		if (onAdLoaded != null)
		{
			onAdLoaded(adPlacement, new System.EventArgs());
		}
	}

	protected override void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true)
	{
		peldaTro.Show(adPlacement);
	}

	private void OnDestroy()
	{
		AdsTest.onAdStartedEvent -= OnAdStartedEventHandler;
		AdsTest.adPlayableEvent -= OnAdPlayableEventHandler;
		AdsTest.onAdFinishedEvent -= OnAdFinishedEventHandler;
	}
}
