/*
 * Routes ad loading and showing across the Admob and Unity Ads networks, and re-raises each
 * network's callbacks as controller events tagged with an AdNetwork value. The order in which
 * networks are tried lives in priorityAdsNetworks: Start fills it once, and SetPriorityAdNet
 * rebuilds it on every Load(AdPlacement) and ShowAd call from the preferred network and the enable
 * flags in RemoteSettingsConfig. Load asks every listed network to load, while ShowAd shows on the
 * first listed network that reports the placement loaded. Start also wires the callbacks of each
 * enabled network and of testAds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdsController : MonoBehaviour
{
	/// <summary>
	/// Raised when an ad ends, and also raised directly when ShowAd finds no listed network with a
	/// loaded ad; the network handlers pass it through UnityThreadHelper.Dispatcher.Dispatch
	/// instead.
	/// </summary>
	public Action<AdNetwork, AdPlacement, AdEndedEventArgs> OnAdCompleted;
	public Action<AdNetwork, AdPlacement> OnAdStarted;
	public Action<AdNetwork, AdPlacement> OnAdFailedToLoad;
	public Action<AdNetwork, AdPlacement> OnAdLoaded;

	public UnityAds unityAds;
	public AdmobAds admobAds;
	public TestAds testAds;

	/// <summary>
	/// Holds zero, one or two of admobAds and unityAds, in the order they are tried; testAds is
	/// never added.
	/// </summary>
	readonly LinkedList<AdsNetwork> priorityAdsNetworks = new LinkedList<AdsNetwork>();

	public void Load(AdPlacement adPlacement)
	{
		// With ignoreCase true, any casing of an AdNetwork member name parses, but a remote string
		// matching no member makes Enum.Parse throw before anything loads.
		string priorityAdNet = RemoteSettingsConfig.PriorityAdNetwork;
		AdNetwork priorityNetwork = (AdNetwork)Enum.Parse(typeof(AdNetwork), priorityAdNet, true);
		SetPriorityAdNet(priorityNetwork);
		// Every listed network loads, not only the preferred one; with both enabled and Admob
		// preferred, admobAds and then unityAds get the placement.
		var p = priorityAdsNetworks.First;
		while (p != null)
		{
			var network = p.Value;
			network.Load(adPlacement);
			p = p.Next;
		}
	}

	public void Load(AdPlacement adPlacement, AdNetwork adNetwork)
	{
		// Loads on one named network without consulting the enable flags or the priority list;
		// AdNetwork.Test and any other value do nothing.
		if (adNetwork == AdNetwork.Admob)
		{
			admobAds.Load(adPlacement);
		}
		if (adNetwork == AdNetwork.UnityAds)
		{
			unityAds.Load(adPlacement);
		}
	}

	public void ShowAd(AdPlacement adPlacement)
	{
		string priorityAdNet = RemoteSettingsConfig.PriorityAdNetwork;
		AdNetwork priorityNetwork = (AdNetwork)Enum.Parse(typeof(AdNetwork), priorityAdNet, true);
		ShowAd(adPlacement, priorityNetwork);
	}

	public void ShowAd(AdPlacement adPlacement, AdNetwork adNetwork)
	{
		// The requested network only decides the order; a disabled network is still left out of
		// the list.
		SetPriorityAdNet(adNetwork);

		bool isShowAd = false;
		var p = priorityAdsNetworks.First;
		while (p != null)
		{
			var network = p.Value;
			// Stops at the first network whose ad is ready, so each call makes at most one Show.
			if (network.IsAdsLoaded(adPlacement))
			{
				// Not show default ads
				network.Show(adPlacement, false);
				isShowAd = true;
				break;
			}
			p = p.Next;
		}

		// With an empty list or no ready ad, callers still get OnAdCompleted with IsFailedToLoad
		// true, tagged with the requested network even if that network was not listed.
		if (!isShowAd)
		{
			Debug.LogError("All ad network fail to show");
			if (OnAdCompleted != null)
			{
				OnAdCompleted(adNetwork, adPlacement, new AdEndedEventArgs()
				{
					IsFailedToLoad = true,
					IsCompletedView = false,
					TimeWatched = 0,
					WasCallToActionClicked = false
				});
			}
		}
	}

	/// <summary>
	/// The default argument makes a one-argument call check Unity Ads; AdNetwork.Test or any other
	/// value returns false.
	/// </summary>
	public bool IsAdsLoaded(AdPlacement adPlacement, AdNetwork adNetwork = AdNetwork.UnityAds)
	{
		if (adNetwork == AdNetwork.Admob)
		{
			return admobAds.IsAdsLoaded(adPlacement);
		}
		if (adNetwork == AdNetwork.UnityAds)
		{
			return unityAds.IsAdsLoaded(adPlacement);
		}
		return false;
	}

	/// <summary>
	/// Puts the requested network first if it is enabled, otherwise the other network if that one
	/// is enabled, then appends the other network when both are enabled. For example, Admob
	/// requested with AdmobEnable false and UnityAdsEnable true gives [unityAds], both enabled
	/// gives [admobAds, unityAds], and neither gives an empty list.
	/// </summary>
	void SetPriorityAdNet(AdNetwork adNetwork)
	{
		priorityAdsNetworks.Clear();
		switch (adNetwork)
		{
			case AdNetwork.Admob:
				if (RemoteSettingsConfig.AdmobEnable)
				{
					priorityAdsNetworks.AddFirst(admobAds);
				}
				else if (RemoteSettingsConfig.UnityAdsEnable)
				{
					priorityAdsNetworks.AddFirst(unityAds);
				}

				if (RemoteSettingsConfig.AdmobEnable && RemoteSettingsConfig.UnityAdsEnable)
				{
					priorityAdsNetworks.AddAfter(priorityAdsNetworks.First, unityAds);
				}
				break;
			case AdNetwork.UnityAds:
				if (RemoteSettingsConfig.UnityAdsEnable)
				{
					priorityAdsNetworks.AddFirst(unityAds);
				}
				else if (RemoteSettingsConfig.AdmobEnable)
				{
					priorityAdsNetworks.AddFirst(admobAds);
				}

				if (RemoteSettingsConfig.UnityAdsEnable && RemoteSettingsConfig.AdmobEnable)
				{
					priorityAdsNetworks.AddAfter(priorityAdsNetworks.First, admobAds);
				}
				break;
			default:
				if (RemoteSettingsConfig.UnityAdsEnable)
				{
					priorityAdsNetworks.AddFirst(unityAds);
				}
				else if (RemoteSettingsConfig.AdmobEnable)
				{
					priorityAdsNetworks.AddFirst(admobAds);
				}

				if (RemoteSettingsConfig.UnityAdsEnable && RemoteSettingsConfig.AdmobEnable)
				{
					priorityAdsNetworks.AddAfter(priorityAdsNetworks.First, admobAds);
				}
				break;
		}
	}

	void Start()
	{
		// Uses the same order as the default case of SetPriorityAdNet, but without a Clear, so it
		// adds to whatever the list holds when Start runs.
		if (RemoteSettingsConfig.UnityAdsEnable)
		{
			priorityAdsNetworks.AddFirst(unityAds);
		}
		else if (RemoteSettingsConfig.AdmobEnable)
		{
			priorityAdsNetworks.AddFirst(admobAds);
		}

		if (RemoteSettingsConfig.UnityAdsEnable && RemoteSettingsConfig.AdmobEnable)
		{
			priorityAdsNetworks.AddAfter(priorityAdsNetworks.First, admobAds);
		}

		if (RemoteSettingsConfig.UnityAdsEnable)
		{
			unityAds.onInitializeEvent = UnityOnInitializeEvent;
			unityAds.onAdFinished = UnityOnAdFinished;
			unityAds.onAdStarted = UnityOnAdStarted;
			unityAds.onAdLoaded = UnityOnAdLoaded;
			unityAds.onAdFailedToLoad = UnityOnAdFailedToLoad;
		}

		if (RemoteSettingsConfig.AdmobEnable)
		{
			admobAds.onInitializeEvent = AdmobOnInitializeEvent;
			admobAds.onAdFailedToLoad = AdmobOnAdFailedToLoad;
			admobAds.onAdFinished = AdmobOnAdFinished;
			admobAds.onAdStarted = AdmobOnAdStarted;
			admobAds.onAdLoaded = AdmobOnAdLoaded;
		}

		// testAds is wired whether or not the other networks are enabled; its started, finished
		// and failed events are forwarded inline, and only its loaded event is dispatched.
		testAds.onAdStarted = (adPlacement, eventArgs) =>
		{
			Debug.Log("Test ad started");
			if (OnAdStarted != null)
			{
				OnAdStarted(AdNetwork.Test, adPlacement);
			}
		};

		testAds.onAdFinished = (adPlacement, finishEvent) =>
		{
			Debug.Log("Test ad finished");
			Debug.Log("placement: " + adPlacement);
			Debug.Log("is complete view: " + finishEvent.IsCompletedView);
			Debug.Log("is failed to load: " + finishEvent.IsFailedToLoad);
			Debug.Log("time to watch: " + finishEvent.TimeWatched);

			if (OnAdCompleted != null)
			{
				OnAdCompleted(AdNetwork.Test, adPlacement, finishEvent);
			}
		};

		testAds.onAdFailedToLoad = (adPlacement, finishEvent) =>
		{
			if (OnAdFailedToLoad != null)
			{
				OnAdFailedToLoad(AdNetwork.Test, adPlacement);
			}
		};

		testAds.onAdLoaded = (adPlacement, finishEvent) =>
		{
			if (OnAdLoaded != null)
			{
				UnityThreadHelper.Dispatcher.Dispatch(() =>
				{
					OnAdLoaded(AdNetwork.Test, adPlacement);
				});
			}
		};

		var d = UnityThreadHelper.Dispatcher;
	}

	public void OnDestroy()
	{
		OnAdStarted = null;
		OnAdCompleted = null;
	}

	#region Admob
	void AdmobOnInitializeEvent()
	{
		Debug.Log("Admob is initialized!");
	}

	/// <summary>
	/// Each network handler logs, then forwards to the matching controller event with its AdNetwork
	/// tag through the dispatcher; the null check runs now, but the event field is read again when
	/// the dispatched delegate runs.
	/// </summary>
	void AdmobOnAdLoaded(AdPlacement adPlacement, EventArgs eventargs)
	{
		Debug.Log("Vungle ad loaded at placement: " + adPlacement);

		if (OnAdLoaded != null)
		{
			UnityThreadHelper.Dispatcher.Dispatch(() =>
			{
				OnAdLoaded(AdNetwork.Admob, adPlacement);
			});
		}
	}

	void AdmobOnAdFailedToLoad(AdPlacement adPlacement, AdEndedEventArgs finishEvent)
	{
		Debug.Log("Admob ad failed to load: " + adPlacement);

		if (OnAdFailedToLoad != null)
		{
			UnityThreadHelper.Dispatcher.Dispatch(() =>
			{
				OnAdFailedToLoad(AdNetwork.Admob, adPlacement);
			});
		}
	}

	void AdmobOnAdStarted(AdPlacement adPlacement, EventArgs eventargs)
	{
		Debug.Log("Admob ad started");

		if (OnAdStarted != null)
		{
			UnityThreadHelper.Dispatcher.Dispatch(() =>
			{
				OnAdStarted(AdNetwork.Admob, adPlacement);
			});
		}
	}

	void AdmobOnAdFinished(AdPlacement adPlacement, AdEndedEventArgs finishEvent)
	{
		Debug.Log("Admob ad finished");
		Debug.Log("placementID: " + adPlacement);
		Debug.Log("is complete view: " + finishEvent.IsCompletedView);
		Debug.Log("time to watch: " + finishEvent.TimeWatched);

		if (OnAdCompleted != null)
		{
			UnityThreadHelper.Dispatcher.Dispatch(() =>
			{
				OnAdCompleted(AdNetwork.Admob, adPlacement, finishEvent);
			});
		}
	}
	#endregion

	#region UnityAds
	void UnityOnInitializeEvent()
	{
		Debug.Log("Unity ads is initialized!");
	}

	void UnityOnAdLoaded(AdPlacement adPlacement, EventArgs eventargs)
	{
		Debug.Log("Unity ad loaded at placement: " + adPlacement);

		if (OnAdLoaded != null)
		{
			UnityThreadHelper.Dispatcher.Dispatch(() =>
			{
				OnAdLoaded(AdNetwork.UnityAds, adPlacement);
			});
		}
	}

	void UnityOnAdFailedToLoad(AdPlacement adPlacement, AdEndedEventArgs finishEvent)
	{
		Debug.Log("Unity failed to load ad at placement: " + adPlacement);

		if (OnAdFailedToLoad != null)
		{
			UnityThreadHelper.Dispatcher.Dispatch(() =>
			{
				OnAdFailedToLoad(AdNetwork.UnityAds, adPlacement);
			});
		}
	}

	void UnityOnAdStarted(AdPlacement adPlacement, EventArgs eventargs)
	{
		Debug.Log("Unity ad started");

		if (OnAdStarted != null)
		{
			UnityThreadHelper.Dispatcher.Dispatch(() =>
			{
				OnAdStarted(AdNetwork.UnityAds, adPlacement);
			});
		}
	}

	/// <summary>
	/// Receives both the Finished and the Skipped results from UnityAds.HandleShowResult; a Failed
	/// result arrives at UnityOnAdFailedToLoad, so it raises OnAdFailedToLoad and never
	/// OnAdCompleted.
	/// </summary>
	void UnityOnAdFinished(AdPlacement adPlacement, AdEndedEventArgs finishEvent)
	{
		Debug.Log("Unity ad finished");
		Debug.Log("placement: " + adPlacement);
		Debug.Log("is complete view: " + finishEvent.IsCompletedView);
		Debug.Log("is failed to load: " + finishEvent.IsFailedToLoad);
		Debug.Log("time to watch: " + finishEvent.TimeWatched);

		if (OnAdCompleted != null)
		{
			UnityThreadHelper.Dispatcher.Dispatch(() =>
			{
				OnAdCompleted(AdNetwork.UnityAds, adPlacement, finishEvent);
			});
		}
	}
	#endregion
}
