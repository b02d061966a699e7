/*
 * A rating dialog that hands the answer to the callback given to Show: true after opening the
 * store page, false for Later or back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateMenu : Dialog<RateMenu>
{
    public Button buttonRate;
    public Button buttonLater;

    private Action<bool> OnRated;

    void Start()
    {
        if (buttonRate != null)
        {
            buttonRate.onClick.AddListener(Rate);
        }
        if (buttonLater != null)
        {
            buttonLater.onClick.AddListener(Later);
        }
    }

    public static void Show(Action<bool> onRated)
    {
        Open();
        Instance.OnRated = onRated;
    }

    public static void Hide()
    {
        Close();
    }

    private void Rate()
    {
        // The market scheme with the app's identifier opens its Android store listing.
        Application.OpenURL("market://details?id=" + Application.identifier);
        Answer(true);
    }

    private void Later()
    {
        Answer(false);
    }

    private void Answer(bool isRate)
    {
        // Cleared before the call, so the callback runs at most once per Show.
        var onRated = OnRated;
        OnRated = null;
        Hide();

        if (onRated != null)
        {
            onRated(isRate);
        }
    }

    public override void OnBackPressed()
    {
        Later();
    }
}
