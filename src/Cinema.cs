/*
 * Plays a rewarded video ad and pays gold only when it is watched to the end. Show puts up a
 * loading notice, stores the configured reward, registers this object's start and finish handlers
 * on the shared ads controller and starts the ad. The finish handler records the outcome, grants
 * gold on a completed view, logs a quit or complete event and shows a result dialog.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Firebase.Analytics;
using System.Collections.Generic;

public class Cinema
{
    /// <summary>
    /// Created on first use by Instance; every Show call shares this object, its reward and its
    /// parameter list.
    /// </summary>
    private static Cinema _instance;
    /// <summary>
    /// StartMovie fills this with a wallet snapshot, and the finish handler appends the ad outcome,
    /// so the quit and complete events carry both.
    /// </summary>
    List<Parameter> parameters = new List<Parameter>();
    private int reward;

    private static Cinema Instance
    {
        get { return _instance ?? (_instance = new Cinema()); }
    }

    public static void Show()
    {
        NotificationMenu.Show("LOADING");
        // Set before StartMovie so the "rewarded" parameter and the later payout use the same
        // value.
        Instance.reward = RemoteSettingsConfig.CinemaReward;
        Instance.StartMovie();
        // Logged after StartMovie so the list already holds the fresh snapshot.
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_CINEMA, Instance.parameters.ToArray());
    }

    private void StartMovie()
    {
        // Drops the outcome parameters left by a previous viewing.
        parameters.Clear();
        // Assignment replaces any handler already set on the shared controller.
        Finder.Instance.adsController.OnAdCompleted = HandleOnMovieFinished;
        Finder.Instance.adsController.OnAdStarted = HandleOnMovieStarted;
        Finder.Instance.adsController.ShowAd(AdPlacement.Cinema);
        parameters.Add(new Parameter("current_golds", MoneySystem.Instance.GetCurrentGolds()));
        parameters.Add(new Parameter("current_ruby", MoneySystem.Instance.GetCurrentRubys()));
        parameters.Add(new Parameter("rewarded", reward));
    }

    void HandleOnMovieFailedToLoad(AdNetwork adNetwork, AdPlacement adPlacement)
    {
        NotificationMenu.Hide();
        new DialogBuilder()
            .SetTitle("NOTICE")
            .SetMessage("We have run out of tickets.\nPlease come back tomorrow!")
            .Show();
        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_CINEMA_FAIL_TO_LOAD, adNetwork, adPlacement), Instance.parameters.ToArray());
    }

    void HandleOnMovieStarted(AdNetwork adNetwork, AdPlacement adPlacement)
    {
        NotificationMenu.Hide();
        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_CINEMA_START_MOVIE, adNetwork, adPlacement), Instance.parameters.ToArray());
    }

    void HandleOnMovieFinished(AdNetwork adNetwork, AdPlacement adPlacement, AdEndedEventArgs finishEvent)
    {
        parameters.Add(new Parameter("ad_completed_view", finishEvent.IsCompletedView.ToString()));
        parameters.Add(new Parameter("ad_failed_to_load", finishEvent.IsFailedToLoad.ToString()));
        parameters.Add(new Parameter("ad_time_watched", finishEvent.TimeWatched.ToString()));
        parameters.Add(new Parameter("ad_clicked", finishEvent.WasCallToActionClicked.ToString()));
        parameters.Add(new Parameter("ad_network", adNetwork.ToString()));
        parameters.Add(new Parameter("ad_placement", adPlacement.ToString()));
        parameters.Add(new Parameter("gifted", finishEvent.IsCompletedView.ToString()));

        NotificationMenu.Hide();
        string title = "CONGRATS";
        string message = string.Format("You earn {0} golds!", reward);
        // With a reward of 50, a completed view shows "You earn 50 golds!" and adds 50 gold;
        // otherwise no gold is given.
        if (!finishEvent.IsCompletedView)
        {
            title = "NOTICE";
            message = "You have to finish watching the movie\nto be rewarded!";
            // A load failure replaces the unfinished-view message.
            if (finishEvent.IsFailedToLoad) {
                message = "We have run out of tickets.\nPlease come back tomorrow!";
            }
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_CINEMA_QUIT_MOVIE, adNetwork, adPlacement), parameters.ToArray());
        } else
        {
            MoneySystem.Instance.AddGolds(reward);
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_CINEMA_COMPLETE_MOVIE, adNetwork, adPlacement), parameters.ToArray());
            GlobalEventsTrigger.TriggerEventOnWatchCinemaComplete();
        }
        new DialogBuilder()
            .SetTitle(title)
            .SetMessage(message)
            .Show();
    }
}
