/*
 * Credits screen that fades in over two seconds when opened. A skip button appears once
 * OnFinishMoveCredits is called. CloseCredits closes the menu and then runs the callback given to
 * Show.
 */
using DG.Tweening;
using System;
using UnityEngine;


public class CreditsMenu : Menu<CreditsMenu>
{
    public CanvasGroup buttonSkip;
    CanvasGroup canvasGroup;
    Action OnSkipCredit;
    protected override void Awake()
    {
        base.Awake();
        // The canvas group is cached on Instance before fading, since Show and later calls reach
        // it through the static Instance.
        Instance.canvasGroup = Instance.GetComponent<CanvasGroup>();
        // A zero-length fade makes the screen fully transparent at once, so Show can fade it in
        // from nothing.
        Instance.canvasGroup.DOFade(0, 0);
        SetActiveButtonSkip(false);
    }

    public static void Show(System.Action callBackSkipCredits = null)
    {
        Menu<CreditsMenu>.Open();
        Instance.canvasGroup.DOFade(1, 2);
        // A null argument keeps any callback stored by an earlier Show.
        if (callBackSkipCredits != null)
        {
            Instance.OnSkipCredit = callBackSkipCredits;
        }
    }

    public static void Hide()
    {
        Menu<CreditsMenu>.Close();
    }

    public void CloseCredits()
    {
        Hide();
        if (Instance.OnSkipCredit != null)
        {            
            OnSkipCredit();
        }
    }

    public override void OnBackPressed()
    {

    }

    public void OnFinishMoveCredits()
    {
        SetActiveButtonSkip(true);
    }

    public static void SetActiveButtonSkip(bool enable)
    {
        // Returning early when the state already matches stops a repeated call from restarting the
        // two-second fade.
        if (Instance.buttonSkip.gameObject.activeSelf == enable)
            return;
        Instance.buttonSkip.gameObject.SetActive(enable);
        Instance.buttonSkip.DOFade(enable ? 1 : 0, 2);
    }
}
