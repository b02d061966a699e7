/*
 * Simulates a video ad screen that is driven by buttons. Show activates the panel, raises
 * onAdStartedEvent and steps through status messages on a coroutine. The quit, finish and
 * fail-to-load buttons hide the panel and report the outcome through static events. Load records
 * whether an ad is available and broadcasts it through adPlayableEvent, and AdLoaded returns that
 * flag. Because the events are static, subscribers hear every instance; Start hides the object and
 * raises onInitializeEvent once the buttons are wired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsTest : MonoBehaviour
{
    public static event Action<AdPlacement> onAdStartedEvent;
    public static event Action<AdPlacement, AdEndedEventArgs> onAdFinishedEvent;
    public static event Action<AdPlacement, bool> adPlayableEvent;
    public static event Action onInitializeEvent;

    public Text messageText;
    public Image ads;
    public Button btnShow;
    public Button btnQuit;
    public Button btnFinish;
    public Button btnFailToLoad;

    private AdPlacement id;

    /// <summary>
    /// Starts true, so AdLoaded reports an available ad until Load is called with false.
    /// </summary>
    private bool isAdsLoaded = true;

    private void Start()
    {
        ads.gameObject.SetActive(false);
        // The object stays inactive until Show reactivates it; Start runs only once per object, so
        // the listeners below are added a single time.
        gameObject.SetActive(false);

        btnShow.onClick.AddListener(() =>
        {
        });

        // Quitting reports IsCompletedView as false, so subscribers can tell it apart from a
        // finished view; TimeWatched is fixed at 30 however long the screen was open.
        btnQuit.onClick.AddListener(() =>
        {
            Hide();
            if (onAdFinishedEvent != null)
            {
                var adEndedEventArgs = new AdEndedEventArgs();
                adEndedEventArgs.IsCompletedView = false;
                adEndedEventArgs.IsFailedToLoad = false;
                adEndedEventArgs.TimeWatched = 30;
                adEndedEventArgs.WasCallToActionClicked = false;
                onAdFinishedEvent(this.id, adEndedEventArgs);
            }
        });

        btnFinish.onClick.AddListener(() =>
        {
            Hide();
            if (onAdFinishedEvent != null)
            {
                var adEndedEventArgs = new AdEndedEventArgs();
                adEndedEventArgs.IsCompletedView = true;
                adEndedEventArgs.IsFailedToLoad = false;
                adEndedEventArgs.TimeWatched = 30;
                adEndedEventArgs.WasCallToActionClicked = false;
                onAdFinishedEvent(this.id, adEndedEventArgs);
            }
        });

        // Load failure is reported through adPlayableEvent with false rather than
        // onAdFinishedEvent, and isAdsLoaded is left unchanged.
        btnFailToLoad.onClick.AddListener(() =>
        {
            Hide();
            if (adPlayableEvent != null)
            {
                adPlayableEvent(this.id, false);
            }
        });

        if (onInitializeEvent != null)
        {
            onInitializeEvent();
        }
    }

    /// <summary>
    /// Stores the result for AdLoaded and forwards it with the given placement; this id is not
    /// kept, so button outcomes use the id from the last Show.
    /// </summary>
    public void Load(AdPlacement id, bool success)
    {
        isAdsLoaded = success;
        if (adPlayableEvent != null)
        {
            adPlayableEvent(id, success);
        }
    }

    public bool AdLoaded()
    {
        return isAdsLoaded;
    }

    private void Hide()
    {
        ads.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Show(AdPlacement id)
    {
        this.id = id;
        gameObject.SetActive(true);
        ads.gameObject.SetActive(true);
        if (onAdStartedEvent != null)
        {
            onAdStartedEvent(id);
        }
        // Realtime waits let the messages advance even when Time.timeScale is 0; Hide deactivates
        // the object, which stops this coroutine if it is still running.
        StartCoroutine(ShowMovie(id));
    }

    private IEnumerator ShowMovie(AdPlacement id)
    {
        yield return new WaitForSecondsRealtime(1);
        messageText.text = "ư... ư... ư...";
        yield return new WaitForSecondsRealtime(1.3f);
        messageText.text = "á... á... á...";
        yield return new WaitForSecondsRealtime(1.5f);
        messageText.text = "ớ... ớ... ớ...";
    }
}
