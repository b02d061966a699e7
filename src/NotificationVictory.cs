/*
 * Plays a one-shot victory Spine animation, then closes itself. ShowUp opens the dialog and waits
 * on CountNumber. CountNumber starts the animation, turns on the particle effect halfway through,
 * and calls Hide two seconds after the animation ends. Realtime waits keep the timing unaffected
 * by Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class NotificationVictory : Dialog<NotificationVictory>
{
    [Header("References")]
    public SkeletonGraphic spineAnimation;
    [SpineAnimation] public string animationShowUp;

    public GameObject particleEffect;
    
    private CanvasGroup canvasGroup;

    protected override void Awake()
    {
        base.Awake();

        // Particles start hidden here so IEEnableParticleEffect can reveal them mid-animation.
        Instance.particleEffect.SetActive(false);
        Instance.canvasGroup = Instance.GetComponent<CanvasGroup>();
    }

    public static IEnumerator ShowUp()
    {
        Open();
        yield return Instance.StartCoroutine(CountNumber());
    }

    static IEnumerator CountNumber()
    {
        Instance.canvasGroup.alpha = 1f;

        // Real duration is the animation end divided by the track time scale; for example, an end
        // of 3 at time scale 1.5 gives 2 seconds, so particles appear at 1 second and the dialog
        // closes at 4 seconds.
        var animationTime = Instance.spineAnimation.AnimationState.SetAnimation(1, Instance.animationShowUp, false).AnimationEnd / Instance.spineAnimation.AnimationState.TimeScale;
        Instance.StartCoroutine(IEEnableParticleEffect(animationTime * 0.5f));
        yield return new WaitForSecondsRealtime(animationTime + 2f);

        Hide();
    }

    private static IEnumerator IEEnableParticleEffect(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        Instance.particleEffect.SetActive(true);
    }

    public static void Hide()
    {
        Close();
    }

    /// <summary>
    /// Empty so the back button cannot skip the victory animation.
    /// </summary>
    public override void OnBackPressed()
    {
    }
}
