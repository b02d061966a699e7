/*
 * Defines the common surface of an ad network component: callers subscribe to the public delegates
 * and call Load, Show or IsAdsLoaded, and each subclass supplies the SDK work behind them. Load
 * and Show pick the interstitial path or the rewarded-video path from the ad type attached to the
 * placement's enum member.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class AdsNetwork : MonoBehaviour
{
	public Action onInitializeEvent;
	public delegate void OnAdLoaded(AdPlacement adPlacement, EventArgs eventArgs);
	public delegate void OnAdFailedToLoad(AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs);
	public delegate void OnAdStarted(AdPlacement adPlacement, EventArgs eventArgs);
	public delegate void OnAdFinished(AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs);

	public OnAdLoaded onAdLoaded;
    public OnAdFailedToLoad onAdFailedToLoad;
    public OnAdStarted onAdStarted;
    public OnAdFinished onAdFinished;

	protected abstract void Init();

	public abstract bool IsAdsLoaded(AdPlacement adPlacement);

	protected abstract void LoadRewardedVideo(AdPlacement adPlacement);

	protected abstract void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true);

	protected abstract void LoadInterstitial(AdPlacement adPlacement);

	protected abstract void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true);

	public void Load(AdPlacement adPlacement)
	{
		if (adPlacement.GetAdType() == AdType.Interstitial)
		{
			LoadInterstitial(adPlacement);
		}
		else
		{
			LoadRewardedVideo(adPlacement);
		}
	}

	public void Show(AdPlacement adPlacement, bool isShowDefault = true)
	{
		if (adPlacement.GetAdType() == AdType.Interstitial)
		{
			ShowInterstitial(adPlacement, isShowDefault);
		}
		else
		{
			ShowRewardedVideo(adPlacement, isShowDefault);
		}
	}

	/// <summary>
	/// Unity runs Start as a coroutine here, so Init is called only after 0.01 seconds of game time
	/// have passed, not in the first frame.
	/// </summary>
	protected virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(0.01f);
		Init();
	}
}
