/*
 * Adapts the Vungle SDK to AdsNetwork. Each AdPlacement maps to a placement id. Init subscribes to
 * SDK events and starts the SDK with all ids, and an ad is then requested for each id once
 * initialization is reported. A rewarded video plays if an ad is ready; otherwise a failed load is
 * reported, and the Default placement may play instead. SDK callbacks map ids back to placements
 * and raise the base events, and a finished ad triggers a new load for the same placement.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class VungleAds :AdsNetwork
{
    private string appId = "YOUR_VUNGLE_APP_ID";

    /// <summary>
    /// Ids must be unique, because the handlers find the placement for an id by taking the first
    /// matching entry.
    /// </summary>
    private readonly Dictionary<AdPlacement, string> _placementIds = new Dictionary<AdPlacement, string>()
    {
       { AdPlacement.Default, "DEFAULT30985"},
    { AdPlacement.Cinema, "CINEMAL47009" },
    { AdPlacement.Revive, "REVIVEZ38836" },
    { AdPlacement.X2Victory, "X2VICTO51130" },
    { AdPlacement.X2GameOver, "X2GAMEO93650" },
    { AdPlacement.FinishLevel, "FINISHL66039" }
    };


    #region override methods
    protected override void Init()
    {
        Vungle.onInitializeEvent += onInitializeEvent;

        Vungle.onInitializeEvent += OnInitializeEventHandler;
        Vungle.onAdStartedEvent += OnAdStartedEventHandler;
        Vungle.onAdFinishedEvent += OnAdFinishedEventHandler;
        Vungle.adPlayableEvent += OnAdPlayableEventHandler;

        // The array is sized from the key count, which equals the value count, then filled with
        // all six ids.
        string[] ids = new string[_placementIds.Keys.Count];
        _placementIds.Values.CopyTo(ids, 0);

        Vungle.init(appId, ids);
    }

    public override bool IsAdsLoaded( AdPlacement adPlacement)
    {
        string placementId;
        // An unmapped placement leaves placementId null; && short-circuits, so the SDK is asked
        // only when TextUtil.Empty passes the id.
        _placementIds.TryGetValue(adPlacement, out placementId);
        return !TextUtil.Empty(placementId) && Vungle.isAdvertAvailable(placementId);
    }
    protected override void LoadRewardedVideo( AdPlacement adPlacement)
    {
        string placementId;
        _placementIds.TryGetValue(adPlacement, out placementId);
        if (TextUtil.Empty(placementId)) return;
        Vungle.loadAd(placementId);
    }
    protected override void ShowRewardedVideo( AdPlacement adPlacement, bool isShowDefault = true)
    {
        string placementId;
        _placementIds.TryGetValue(adPlacement, out placementId);

        // When the id is missing or no ad is ready, subscribers get a failed-load event with
        // zeroed view data, and isShowDefault decides whether the Default placement plays instead.
        if (TextUtil.Empty(placementId) || !Vungle.isAdvertAvailable(placementId))
        {
            if (onAdFailedToLoad != null)
            {              
                AdEndedEventArgs args = new AdEndedEventArgs()
                {
                    IsCompletedView = false,
                    IsFailedToLoad = true,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };
                onAdFailedToLoad(adPlacement, args);
            }

            if(isShowDefault)
                ShowDefaultAds(adPlacement);

            return;
        }

        Vungle.playAd(placementId);
    }


    protected override void LoadInterstitial( AdPlacement adPlacement)
    {

    }
    protected override void ShowInterstitial( AdPlacement adPlacement, bool isShowDefault = true)
    {

    }


    /// <summary>
    /// Plays the Default placement; a missing Default id is reported as a failed load under
    /// AdPlacement.Default.
    /// </summary>
    private void ShowDefaultAds(AdPlacement adPlacement)
    {
        string placementId;
        _placementIds.TryGetValue(AdPlacement.Default, out placementId);
        if (TextUtil.Empty(placementId))
        {
            if (onAdFailedToLoad != null)
            {  
                AdEndedEventArgs args = new AdEndedEventArgs()
                {
                    IsCompletedView = false,
                    IsFailedToLoad = true,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };
                onAdFailedToLoad(AdPlacement.Default, args);
            }
            return;
        }

        Vungle.playAd(placementId);
    }

    #endregion
    #region event handlers
    private void OnAdStartedEventHandler(string placementID)
    {
        // First throws InvalidOperationException if the SDK reports an id that is not in the
        // table.
        AdPlacement adPlacement = _placementIds.First(x => x.Value == placementID).Key;

        if (onAdStarted != null)
        {
            onAdStarted(adPlacement, new EventArgs());
        }

    }
    private void OnAdPlayableEventHandler(string placementID, bool playable)
    {
        AdPlacement adPlacement = _placementIds.First(x => x.Value == placementID).Key;
        // A playable ad raises onAdLoaded; an unplayable one raises onAdFailedToLoad with zeroed
        // view data.
        if (playable)
        {
            if (onAdLoaded != null)
                onAdLoaded(adPlacement, new EventArgs());
        }
        else
        {
            if (onAdFailedToLoad != null)
            {  
                AdEndedEventArgs args = new AdEndedEventArgs()
                {
                    IsCompletedView = false,
                    IsFailedToLoad = true,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };
                onAdFailedToLoad(adPlacement, args);
            }

        }
    }
    private void OnAdFinishedEventHandler(string placementID, AdFinishedEventArgs adFinishedEventArgs)
    {
        AdPlacement adPlacement = _placementIds.First(x => x.Value == placementID).Key;
        // Copies the SDK's result fields and sets IsFailedToLoad to false, since an ad that
        // finished did load.
        AdEndedEventArgs args = new AdEndedEventArgs();
        args.IsCompletedView = adFinishedEventArgs.IsCompletedView;
        args.IsFailedToLoad = false;
        args.TimeWatched = adFinishedEventArgs.TimeWatched;
        args.WasCallToActionClicked = adFinishedEventArgs.WasCallToActionClicked;
        if (onAdFinished != null)
        {
            onAdFinished(adPlacement, args);
        }

        // Requests the next ad for this placement right away, so one can be ready for the next
        // show.
        LoadRewardedVideo(adPlacement);
    }

    private void OnInitializeEventHandler()
    {
        // Requests an ad for every mapped placement once the SDK reports initialization.
        foreach (var entry in _placementIds)
        {
            Vungle.loadAd(entry.Value);
        }

    }

    #endregion

    /// <summary>
    /// Removes the same five handlers Init added, so SDK callbacks no longer reach this destroyed
    /// object.
    /// </summary>
    protected void OnDestroy()
    {
        // Remove events
        Vungle.onInitializeEvent -= onInitializeEvent;

        Vungle.onInitializeEvent -= OnInitializeEventHandler;
        Vungle.onAdStartedEvent -= OnAdStartedEventHandler;
        Vungle.onAdFinishedEvent -= OnAdFinishedEventHandler;
        Vungle.adPlayableEvent -= OnAdPlayableEventHandler;
    }

    /// <summary>
    /// Unity calls this when the app pauses or resumes, and each change is passed on to the SDK.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }
}
