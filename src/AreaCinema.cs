/*
 * Controls the cinema area where players watch an ad for gold. CheckStageStatus first shows the
 * area as inactive and keeps it closed until the player has some progress. It marks the area
 * CLOSED once today's views reach the daily limit and shows a countdown while the cooldown since
 * the last view runs. Otherwise it loads a cinema ad and turns the area on when the ad arrives.
 * Viewing records the view for the calendar day and the time of the view, then checks again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class AreaCinema : AreaBase
{
    public TextMeshProUGUI clockText;


    private bool isAdsLoaded = false;
    private bool isAdsRunningOut = false;

    protected override void OnClickButtonSelectArea()
    {
        // The button is disabled while a dialog is open so repeated taps can't stack dialogs;
        // Reactive turns it back on when the dialog is dismissed.
        buttonArea.interactable = false;

        if (isAdsRunningOut)
        {
            new DialogBuilder().SetTitle("NOTICE").SetMessage("We have run out of tickets.\nPlease come back tomorrow!").SetOnPositiveButtonClick(Reactive).SetOnNegativeButtonClick(Reactive).Show();
            return;
        }

        new DialogBuilder().SetTitle("NOTICE").SetMessage(string.Format("Watch ads to earn {0} gold.\nYou have to finish watching the movie\nto be rewarded!", RemoteSettingsConfig.CinemaReward)).SetOnPositiveButtonClick(ViewCinema).SetOnNegativeButtonClick(Reactive).Show();
    }

    private void Reactive()
    {
        buttonArea.interactable = true;
    }

    private void ViewCinema()
    {
        Cinema.Show();
        // Counts are kept under one key per local calendar day, so they start again from zero on a
        // new date.
        string date = DateTime.Now.ToString("MMddyyyy");
        int viewCounts = PlayerPrefsManager.GetInt("cinema_" + date, 0);
        PlayerPrefsManager.SetInt("cinema_" + date, ++viewCounts);
        PlayerPrefsManager.SetInt("cinema_last_view_second", TimeUtilities.GetTotalSeconds2017());

        CheckStageStatus();
    }

    protected override void OnMainMenuVisible(OnMainMenuVisible parameters)
    {
        base.OnMainMenuVisible(parameters);

        CheckStageStatus();
    }

    protected override void CheckStageStatus()
    {
        SetActiveArea(false);
        if(clockText != null)
        {
            clockText.gameObject.SetActive(false);
        }

        if (PlayerPrefsManager.GetCompletedLevel() == 0 && PlayerPrefsManager.GetCompletedStage() == 0)
            return;

        isAdsLoaded = false;
        string date = DateTime.Now.ToString("MMddyyyy");
        int viewCounts = PlayerPrefsManager.GetInt("cinema_" + date, 0);
        isAdsRunningOut = false;
        if(viewCounts >= RemoteSettingsConfig.CinemaDailyView)
        {
            isAdsRunningOut = true;
            // The area keeps its inactive look but stays clickable, so a tap shows the run-out
            // dialog.
            buttonArea.interactable = true;
            if (clockText != null)
            {
                clockText.gameObject.SetActive(true);
                clockText.text = "CLOSED";
            }
            return;
        }

        int lastViewCinema = PlayerPrefsManager.GetInt("cinema_last_view_second", 0);
        int totalSecond = TimeUtilities.GetTotalSeconds2017();
        // Example: with a delay of 600 s, a last view at 1000 and now at 1300 leaves 300 s, which
        // the clock shows as 00:05:00.
        if (totalSecond - lastViewCinema <= RemoteSettingsConfig.CinemaOpenDelay)
        {
            StartCoroutine(ShowClock());
            return;
        }

        // This assignment replaces any handler set before it, and only a Cinema placement turns
        // the area on.
        Finder.Instance.adsController.OnAdLoaded = (AdNetwork network, AdPlacement placement) =>
        {
            if (placement == AdPlacement.Cinema)
            {
                SetActiveArea(true);
                isAdsLoaded = true;
            }
        };
        Finder.Instance.adsController.Load(AdPlacement.Cinema);
    }

    private IEnumerator ShowClock()
    {
        if(clockText == null)
        {
            yield break;
        }
        clockText.gameObject.SetActive(true);
        float timeRemaining = 0;
        // The remaining time is recomputed every real second from the stored view time. Once the
        // delay has passed, the loop ends and the status is checked again, which loads the ad.
        while (timeRemaining >= 0)
        {
            int lastViewCinema = PlayerPrefsManager.GetInt("cinema_last_view_second", 0);
            int totalSecond = TimeUtilities.GetTotalSeconds2017();
            float timeSinceLastView = (totalSecond - lastViewCinema);
            timeRemaining = (RemoteSettingsConfig.CinemaOpenDelay - timeSinceLastView);
            // The value is clamped at zero so the last tick shows 00:00:00 instead of a negative
            // span.
            TimeSpan t = TimeSpan.FromSeconds(Mathf.Max(0, timeRemaining));
            clockText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
            yield return new WaitForSecondsRealtime(1);
        }

        CheckStageStatus();
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

}
