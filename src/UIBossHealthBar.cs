/*
 * Boss health bar that starts invisible and updates its fill from OnBossHealthChange events,
 * subscribing in Awake and unsubscribing in OnDestroy. EnableHealthBar fades it in over one second
 * with DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBossHealthBar : MonoBehaviour
{
    public Image healthBarImage;
    private CanvasGroup canvasGroup;
    private void Awake()
    {
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        EventManager.Instance.AddListener<OnBossHealthChange>(this.OnBossHealthChange);
    }
    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnBossHealthChange>(this.OnBossHealthChange);
    }
    private void OnBossHealthChange(OnBossHealthChange parameters)
    {
        FillHealthBar(parameters.maxHealth, parameters.currentHeath);
    }

    void FillHealthBar(float maxHealth, float currentHealth)
    {
        // For example, max 200 and current 50 gives 0.25. A negative current is clamped to 0 and
        // an overheal is clamped to 1.
        var fillPercent = currentHealth / maxHealth;
        fillPercent = Mathf.Clamp(fillPercent, 0f, 1f);
        healthBarImage.fillAmount = fillPercent;
    }

    public void EnableHealthBar()
    {
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, 1.0f);
    }
}
