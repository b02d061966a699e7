/*
 * Shows a "get ready" countdown dialog. ShowUp opens the dialog and runs CountNumber on the
 * singleton instance, so a caller can yield on it to wait for the whole sequence. CountNumber
 * shows number sprites 2, 1 and 0 with matching sounds, 0.8 seconds apart, then plays the "ShowUp"
 * animator state with sound 3 and closes the dialog. ShowNumberImage handles each step's
 * pop-and-fade tween. readySounds needs at least four entries and imageTextNumbers at least three.
 * OnDisable stops the running coroutines, so closing the dialog early ends the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NotificationReadyGame : Dialog<NotificationReadyGame>
{
    [Header("References")]
    public Image imageTextNotification;

    [Header("Image Text Number")]
    public Sprite[] imageTextNumbers;
    [Header("Sounds")]
    public AudioClipExtend[] readySounds;

    private CanvasGroup canvasGroup;
    private Animator animator;

    protected override void Awake()
    {
        base.Awake();

        // Caches components that CountNumber and ShowNumberImage read through the static Instance.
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
        Instance.canvasGroup.alpha = 1f;
        Instance.imageTextNotification.gameObject.SetActive(true);

        var intervalCountNumber = 0.8f;

        var sounds = Instance.readySounds;

        // Indices run 2, 1, 0, so sprite and sound index 2 are shown first; the same interval sets
        // both the wait and the fade length, and each image is gone just as the next appears.
        ShowNumberImage(2, intervalCountNumber);
        SoundManager.Instance.PlaySound(sounds[2].clip, sounds[2].volumeScale);
        yield return new WaitForSeconds(intervalCountNumber);
        ShowNumberImage(1, intervalCountNumber);
        SoundManager.Instance.PlaySound(sounds[1].clip, sounds[1].volumeScale);
        yield return new WaitForSeconds(intervalCountNumber);
        ShowNumberImage(0, intervalCountNumber);
        SoundManager.Instance.PlaySound(sounds[0].clip, sounds[0].volumeScale);
        yield return new WaitForSeconds(intervalCountNumber);
        Instance.animator.Play("ShowUp", -1, 0f);
        SoundManager.Instance.PlaySound(sounds[3].clip, sounds[3].volumeScale);
        // Waits for the current state length on layer 0 plus one extra second before closing.
        yield return new WaitForSeconds(Instance.animator.GetCurrentAnimatorStateInfo(0).length + 1f);

        Hide();
    }

    private static void ShowNumberImage(int index, float fadeoutDuration)
    {
        // These zero-duration tweens snap the image back to opaque and full size, so every number
        // restarts from a visible state before its fade-out.
        Instance.imageTextNotification.DOFade(1, 0f);
        Instance.imageTextNotification.rectTransform.DOScale(Vector3.one, 0f);
        Instance.imageTextNotification.sprite = Instance.imageTextNumbers[index];
        Instance.imageTextNotification.DOFade(0f, fadeoutDuration);
        Instance.imageTextNotification.rectTransform.DOScale(Vector3.zero, fadeoutDuration);
    }

    public static void Hide()
    {
        Close();
    }

    /// <summary>
    /// Left empty so the back button cannot dismiss the countdown.
    /// </summary>
    public override void OnBackPressed()
    {
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
