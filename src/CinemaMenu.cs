/*
 * Plays a rewarded ad when the cinema opens and grants 300 gold only after a completed view. Show
 * opens the menu, installs the ad callbacks and requests the Cinema placement, then logs an open
 * event. One parameters list collects the player's balances and then the ad results, and is sent
 * with every event. The result dialog closes the menu from either of its buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CinemaMenu : Menu<CinemaMenu>
{
    public Button buttonBack;

    /// <summary>
    /// Shared by all events here: the open, start, quit and complete events each send everything
    /// added so far.
    /// </summary>
    private List<Firebase.Analytics.Parameter> parameters = new List<Firebase.Analytics.Parameter>();

    void Start()
    {
        if (buttonBack != null)
        {
            buttonBack.onClick.AddListener(Hide);
        }
    }

    public new static void Show()
    {
        Open();
        Instance.StartMovie();
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_CINEMA, Instance.parameters.ToArray());
    }

    private void StartMovie()
    {
        // Assignment replaces any callbacks set earlier on the shared ads controller, rather than
        // adding these to them.
        Finder.Instance.adsController.OnAdCompleted = HandleOnMovieFinished;
        Finder.Instance.adsController.OnAdStarted = HandleOnMovieStarted;
        Finder.Instance.adsController.ShowAd(AdPlacement.Cinema);
        // Balances are read after ShowAd returns. The logged reward of 300 matches the amount
        // granted in HandleOnMovieFinished.
        parameters.Add(new Firebase.Analytics.Parameter("current_golds", MoneySystem.Instance.GetCurrentGolds()));
        parameters.Add(new Firebase.Analytics.Parameter("current_ruby", MoneySystem.Instance.GetCurrentRubys()));
        parameters.Add(new Firebase.Analytics.Parameter("rewarded", 300));
    }

    public new static void Hide()
    {
        Close();
    }

    private void HandleOnMovieStarted(AdNetwork adNetwork, AdPlacement adPlacement)
    {
        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_CINEMA_START_MOVIE, adNetwork, adPlacement), parameters.ToArray());
    }

    private void HandleOnMovieFinished(AdNetwork adNetwork, AdPlacement adPlacement, AdEndedEventArgs finishEvent)
    {
        parameters.Add(new Firebase.Analytics.Parameter("ad_completed_view", finishEvent.IsCompletedView.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_failed_to_load", finishEvent.IsFailedToLoad.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_time_watched", finishEvent.TimeWatched.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_clicked", finishEvent.WasCallToActionClicked.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_network", adNetwork.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_placement", adPlacement.ToString()));
        string title = "CONGRATS";
        string message = string.Format("You earn {0} golds!", 300);
        // There are three outcomes. A completed view gives "CONGRATS" and 300 gold. An unfinished
        // view gives a notice to finish watching. A view that failed to load replaces that message
        // with the out-of-tickets notice. Only a completed view adds gold.
        if (finishEvent.IsCompletedView == false)
        {
            title = "NOTICE";
            message = "You have to finish watching the movie\nto be rewarded!";
            if (finishEvent.IsFailedToLoad == true)
            {
                message = "We have run out of tickets.\nPlease come back tomorrow!";
            }

            // The network and placement are formatted into the event name, giving a separate event
            // for each combination.
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_CINEMA_QUIT_MOVIE, adNetwork, adPlacement),
                parameters.ToArray());
        }
        else
        {
            MoneySystem.Instance.AddGolds(300);
            OneTracker.Instance.TriggerEvent(
                string.Format(FireBaseEvent.EVENT_CINEMA_COMPLETE_MOVIE, adNetwork, adPlacement), parameters.ToArray());
        }

        new DialogBuilder().SetTitle(title).SetMessage(message).SetOnPositiveButtonClick(() =>
        {
            Hide();
        }).SetOnNegativeButtonClick(() =>
        {
            Hide();
        }).Show();
    }


    public override void OnBackPressed()
    {
        Hide();
    }
}
