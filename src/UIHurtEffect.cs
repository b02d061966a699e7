using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes a red frame over the screen when the player loses health or shield, fading it out
/// again.
/// </summary>
public class UIHurtEffect : MonoBehaviour
{
    public Image hurtImage;
    public float maxAlpha = 0.6f;
    public float fadeDuration = 0.4f;

    private void Awake()
    {
        SetAlpha(0f);
    }

    public void DoEffect()
    {
        hurtImage.DOKill();
        SetAlpha(maxAlpha);
        hurtImage.DOFade(0f, fadeDuration);
    }

    private void SetAlpha(float alpha)
    {
        Color color = hurtImage.color;
        color.a = alpha;
        hurtImage.color = color;
    }
}
