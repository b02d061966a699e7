using TMPro;
using UnityEngine;

/// <summary>
/// Shows the running combo ("x3") on the game play screen from the second kill of a combo on, and
/// hides it when the combo breaks or the game pauses.
/// </summary>
public class ScoreComboEffect : MonoBehaviour
{
    public GameObject effect;
    public TextMeshProUGUI textCombo;

    private void Awake()
    {
        effect.SetActive(false);
        EventManager.Instance.AddListener<OnComboModified>(OnComboModified);
        EventManager.Instance.AddListener<OnComboBreak>(OnComboBreak);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnComboModified>(OnComboModified);
        EventManager.Instance.RemoveListener<OnComboBreak>(OnComboBreak);
    }

    private void OnComboModified(OnComboModified eventParam)
    {
        if (eventParam.currentCombo < 2)
        {
            return;
        }

        CancelInvoke();
        textCombo.text = "x" + eventParam.currentCombo;
        effect.SetActive(true);
    }

    private void OnComboBreak(OnComboBreak eventParam)
    {
        DisableEffect(0f);
    }

    public void DisableEffect(float delay)
    {
        CancelInvoke();
        if (delay <= 0f)
        {
            HideEffect();
            return;
        }
        Invoke("HideEffect", delay);
    }

    private void HideEffect()
    {
        effect.SetActive(false);
    }
}
