/*
 * Wave progress bar that moves a thumb across a frame as OnWaveProgressChanged events arrive. It
 * plays an avatar animation on OnShowUpReadyEnd and fades in through EnableWaveProgressBar. Both
 * listeners are added in Awake and removed in OnDestroy. Positions are world x values between the
 * frame's left and right edges, taken once in Awake. Tween speed is chosen so that crossing the
 * whole frame takes minIntervalWaves seconds.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class WaveProgressBar : MonoBehaviour
{
    public Animator avatarWaveAnim;
    public Image frame;
    public Image thumb;
    private CanvasGroup canvasGroup;
    private float leftX;
    private float rightX;

    private float speed;
    private float delayAvatarWaveAnim = 0.7f;
    private bool isOneDirection = true;
    private void Awake()
    {
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        EventManager.Instance.AddListener<OnWaveProgressChanged>(HandleOnWaveProgressChanged);
        EventManager.Instance.AddListener<OnShowUpReadyEnd>(HandleOnShowUpReadyEnd);
        //cache left and right
        var corners = new Vector3[4];
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 gives
        // the left edge and index 3 gives the right edge.
        frame.rectTransform.GetWorldCorners(corners);
        leftX = corners[0].x;
        rightX = corners[3].x;
    }

    private void HandleOnShowUpReadyEnd(OnShowUpReadyEnd eventParam)
    {
        PlayAnim();
    }

    public void PlayAnim()
    {
        avatarWaveAnim.Play("waveprogress_skull_eyes");
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnShowUpReadyEnd>(HandleOnShowUpReadyEnd);
        EventManager.Instance.RemoveListener<OnWaveProgressChanged>(HandleOnWaveProgressChanged);
    }
    private void HandleOnWaveProgressChanged(OnWaveProgressChanged eventParam)
    {
        var progress = eventParam.newProgress;
        var minIntervalWaves = eventParam.minIntervalWaves;
        // For example, an edge span of 100 with minIntervalWaves 20 gives a speed of 5 units per
        // second.
        speed = Math.Abs(rightX - leftX) / minIntervalWaves;
        Vector3 newPos = thumb.transform.position;
        //cache new pos
        newPos.x = (1 - progress) * leftX + progress * rightX;
        //comparision
        if (isOneDirection)
        {
            //has new pos
            if (newPos.x > thumb.transform.position.x)
            {
                newPos.x = Mathf.Clamp(newPos.x, leftX, rightX);

                // Duration is distance over speed: from x 10 to 30 at speed 5, the tween takes 4
                // seconds.
                var duration = Math.Abs(newPos.x - thumb.transform.position.x) / speed;
                thumb.transform.DOMoveX(newPos.x, duration)
                    .SetEase(Ease.Linear);
            }
        }
        else
        {
            newPos.x = Mathf.Clamp(newPos.x, leftX, rightX);

            var duration = Math.Abs(newPos.x - thumb.transform.position.x) / speed;

            thumb.transform.DOMoveX(newPos.x, duration)
                    .SetEase(Ease.Linear);
        }

    }

    public void EnableWaveProgressBar()
    {
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, 1.0f);
    }
}
