using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar of the game play screen for the player's health or shield: the fill shows what is left
/// and the text the amount.
/// </summary>
public class PlayerHealthBar : MonoBehaviour
{
    public Image fillImage;
    public TextMeshProUGUI valueText;

    public void ShowProgress(float progress, int value)
    {
        fillImage.fillAmount = Mathf.Clamp01(progress);
        if (valueText != null)
        {
            valueText.text = value.ToString("N0");
        }
    }
}
