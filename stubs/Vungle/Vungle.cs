// Stand-in for the Vungle SDK: Vungle (not the real SDK). Initialising completes on the next frame;
// then the given placements are available, a load reports playable on the next frame, and a played
// ad starts on the next frame and finishes as completed on the frame after.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Vungle
{
    public static event Action onInitializeEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string, bool> adPlayableEvent;

    public static void init(string appId, string[] placements)
    {
        VungleRunner runner = VungleRunner.Get();
        VungleRunner.NextFrame(() =>
        {
            runner.placements = new HashSet<string>(placements);
            if (onInitializeEvent != null) onInitializeEvent();
        });
    }

    public static bool isAdvertAvailable(string placementID)
    {
        VungleRunner runner = VungleRunner.Current;
        return runner != null && runner.placements != null && runner.placements.Contains(placementID);
    }

    public static void loadAd(string placementID)
    {
        VungleRunner.NextFrame(() =>
        {
            if (adPlayableEvent != null) adPlayableEvent(placementID, isAdvertAvailable(placementID));
        });
    }

    public static void playAd(string placementID)
    {
        if (!isAdvertAvailable(placementID)) return;
        VungleRunner.NextFrame(() =>
        {
            float started = Time.unscaledTime;
            if (onAdStartedEvent != null) onAdStartedEvent(placementID);
            VungleRunner.NextFrame(() =>
            {
                var args = new AdFinishedEventArgs
                {
                    IsCompletedView = true,
                    TimeWatched = Time.unscaledTime - started,
                    WasCallToActionClicked = false
                };
                if (onAdFinishedEvent != null) onAdFinishedEvent(placementID, args);
            });
        });
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }
}
