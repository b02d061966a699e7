/*
 * An end-of-game banner. ShowUp opens the dialog, plays its ShowUp animation from the start, and
 * closes it after the clip length plus two seconds. The static methods all work through the shared
 * Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NotificationEndGame : Dialog<NotificationEndGame>
{

    CanvasGroup canvasGroup;
    Animator animator;

    protected override void Awake()
    {
        base.Awake();
        // The components are cached on Instance because the static coroutine reads them there.
        Instance.canvasGroup = Instance.GetComponent<CanvasGroup>();
        Instance.animator = Instance.GetComponent<Animator>();
    }

    public static IEnumerator ShowUp()
    {
        Open();
        yield return Instance.StartCoroutine(CountNumber());
    }

    static IEnumerator CountNumber()
    {
        Instance.canvasGroup.alpha = 1;
        Instance.animator.Play("ShowUp", -1, 0);
        // Real-time wait, so it runs while the game is paused. A 1 s clip gives 3 s.
        yield return new WaitForSecondsRealtime(Instance.animator.GetCurrentAnimatorStateInfo(0).length + 2f);
        Hide();
    }

    public static void Hide()
    {
        Close();
    }

    /// <summary>
    /// Empty, so the back button cannot close the banner.
    /// </summary>
    public override void OnBackPressed()
    {

    }

    protected override void OnDestroy()
    {
        StopAllCoroutines();
    }




}
