/*
 * Plays a timed reward banner. Show sets the icon and message, stops any running sequence and
 * snaps all four visuals to transparent, then starts a coroutine that animates them in and out.
 * The sequence lasts about 3.5 seconds: 0.5, 2 and 0.5 seconds of waits, then a last 0.5-second
 * text fade.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftEarnedNotification : MonoBehaviour 
{
    public Image imageRoundCircle;

    public Animator animatorIcon;

    public Animator animatorLighting;

    public CanvasGroup textDescriptionGroup;

    public TextMeshProUGUI textDescription;

    public void Show(Sprite icon, string message) 
    {
        animatorIcon.GetComponent<Image>().sprite = icon;
        textDescription.text = message;

        // Stopping coroutines first lets a new Show restart the sequence instead of running
        // alongside an earlier one.
        StopAllCoroutines();

        // A duration of 0 applies the alpha at once, so each run starts fully transparent.
        imageRoundCircle.DOFade(0, 0);
        animatorIcon.GetComponent<Image>().DOFade(0, 0);
        animatorLighting.GetComponent<Image>().DOFade(0, 0);
        textDescriptionGroup.DOFade(0, 0);

        StartCoroutine(IE_StartAnimation());
    }

    IEnumerator IE_StartAnimation() 
    {
        animatorLighting.Play("enable", -1, 0);

        // These waits use real time, while SetUpdate(false) keeps the fades on scaled time.
        yield return new WaitForSecondsRealtime(0.5f);

        textDescriptionGroup.DOFade(1, 0.5f).SetUpdate(false);

        animatorIcon.Play("show", -1, 0);
        imageRoundCircle.DOFade(1, 0.5f).SetUpdate(false);

        yield return new WaitForSecondsRealtime(2);

        animatorIcon.Play("hide", -1, 0);
        imageRoundCircle.DOFade(0, 0.5f).SetUpdate(false);

        yield return new WaitForSecondsRealtime(0.5f);

        animatorLighting.Play("disable", -1, 0);

        textDescriptionGroup.DOFade(0, 0.5f).SetUpdate(false);
    }
}
