/*
 * Makes a sprite glow pulse: its alpha fades to three quarters of the starting value and back,
 * over and over, until Hide fades it out and returns it to SpawnerManager or Disable only fades
 * it. Effect scripts spawn it and call Init with their own settings. IndieWorking lets a light
 * placed in the scene start itself in Awake from its inspector values.
 */
using UnityEngine;
using DG.Tweening;

public class LightTwinkle : MonoBehaviour
{
    public bool IndieWorking;
    public LightTwinkleInformation lightInformation;
    private SpriteRenderer lightSprite;
    private float firstAlpha;
    private bool IsInited;

    void Awake()
    {
        lightSprite = gameObject.GetComponent<SpriteRenderer>();
        if(IndieWorking)
        {
            Init(lightInformation);
        }
    }

    /// <summary>
    /// Init light
    /// </summary>
    public void Init(LightTwinkleInformation lightInformation)
    {
        // Hide and Disable clear this flag, so a recycled light can be initialized again.
        if (IsInited)
            return; //already initialized

        // Old tweens are killed first so that a previous fade chain stops running.
        lightSprite.DOKill();
        gameObject.transform.DOScale(lightInformation.size, 0.0f);
        lightSprite.color = lightInformation.color;
        firstAlpha = lightSprite.color.a;
        this.lightInformation = lightInformation;
        DoTwink();

        IsInited = true;
    }

    private void OnDisable()
    {
        // Killing the tweens here stops the looping OnComplete chain from reaching a disabled
        // renderer.
        lightSprite.DOKill();
    }

    private void OnDestroy()
    {
        lightSprite.DOKill();
    }

    private void DoTwink()
    {
        // Example: an alpha of 0.8 pulses down to 0.6 and back, and each leg takes twinkRate
        // seconds.
        float tmpAlpha = firstAlpha - (firstAlpha * 0.25f);
        lightSprite.DOFade(tmpAlpha, lightInformation.twinkRate).OnComplete(()=>
        {
            lightSprite.DOFade(firstAlpha, lightInformation.twinkRate).OnComplete(() =>
            {
                DoTwink();
            });
        });
    }

    public void Hide()
    {
        IsInited = false;
        lightSprite.DOKill();
        lightSprite.DOFade(0, lightInformation.fadeOutDuration).OnComplete(() => {
            SpawnerManager.Instance.Destroy(gameObject);
        });
    }

    public void Disable()
    {
        IsInited = false;
        lightSprite.DOKill();
        lightSprite.DOFade(0f, lightInformation.fadeOutDuration);
    }
}
