/*
 * Animates one star appearing. Play kills running tweens, shows the star at startScale and fully
 * transparent, then fades it in and scales it to 1 with an overshoot over duration seconds, and
 * plays the optional sound. Reset kills the tweens and returns the star to scale 1, opaque and
 * hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StarAnimController : MonoBehaviour
{
    public Image starOn;
    public float duration = 0.3f;
    public float startScale = 3f;
    public AudioClipExtend sound;

    public void Play()
    {
        // Killing first lets Play run again mid-animation without two tweens fighting over scale
        // or alpha.
        Stop();

        starOn.gameObject.SetActive(true);
        starOn.transform.localScale = Vector3.one * startScale;
        SetAlpha(0f);

        // The victory screen is shown with the game frozen, so the tweens run on unscaled time.
        starOn.DOFade(1f, duration).SetUpdate(true);
        starOn.transform.DOScale(1f, duration).SetEase(Ease.OutBack).SetUpdate(true);

        if (sound != null && sound.clip != null)
        {
            SoundManager.Instance.PlaySound(sound.clip, sound.volumeScale);
        }
    }

    public void Reset()
    {
        Stop();

        starOn.transform.localScale = Vector3.one;
        SetAlpha(1f);
        starOn.gameObject.SetActive(false);
    }

    private void Stop()
    {
        starOn.DOKill();
        starOn.transform.DOKill();
    }

    private void SetAlpha(float alpha)
    {
        Color color = starOn.color;
        color.a = alpha;
        starOn.color = color;
    }
}
