/*
 * Plays a timed quest notification. StartAnimation stops any running sequence, hides the circle,
 * icon, lighting and text at once, and then starts the coroutine. The lighting enables first.
 * After 0.5s the text and circle fade in and the icon shows. After two more seconds the icon hides
 * and the circle fades out. Half a second later the lighting disables and the text fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class QuestNotificationAnimationController : MonoBehaviour
{
    public Image imageRoundCircle;
    public Animator animatorIcon;
    public Animator animatorLighting;
    public CanvasGroup textDescriptionGroup;
    public TextMeshProUGUI textDescription;

    public void StartAnimation()
    {
        StopAllCoroutines();

        // A zero-duration fade sets alpha to 0 immediately, so every element starts hidden.
        imageRoundCircle.DOFade(0, 0);

        animatorIcon.GetComponent<Image>().DOFade(0, 0);
        animatorLighting.GetComponent<Image>().DOFade(0, 0);
        textDescriptionGroup.DOFade(0, 0);

        StartCoroutine(IE_StartAnimation());
    }

    private IEnumerator IE_StartAnimation()
    {
        animatorLighting.Play("enable", -1, 0);

        yield return new WaitForSeconds(0.5f);
        textDescriptionGroup.DOFade(1, 0.5f);
        animatorIcon.Play("show", -1, 0);
        imageRoundCircle.DOFade(1, 0.5f);

        yield return new WaitForSeconds(2f);
        animatorIcon.Play("hide", -1, 0);
        imageRoundCircle.DOFade(0, 0.5f);

        yield return new WaitForSeconds(0.5f);
        animatorLighting.Play("disable", -1, 0);
        textDescriptionGroup.DOFade(0, 0.5f);
    }
}
