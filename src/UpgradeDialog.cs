/*
 * Fills and opens a single shared upgrade dialog that compares old and new values for three stats.
 * It also shows optional gold and ruby costs and wires the OK and close buttons. Show opens the
 * dialog, writes every field on Instance and returns it. Hide removes both buttons' listeners and
 * then closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class UpgradeDialog : Dialog<UpgradeDialog> {
    public TextMeshProUGUI dialogTitle;
    public TextMeshProUGUI weaponTitle;
    public Image weaponIcon;
    public Image weaponLevel;
    public TextMeshProUGUI PowerTitle1;
    public TextMeshProUGUI PowerTitle2;  
    public TextMeshProUGUI PowerTitle3;                
    public Image OldPowerLevel1;
    public Image NewPowerLevel1;
    public TextMeshProUGUI DeltaPowerLevel1;
    public Image OldPowerLevel2;
    public Image NewPowerLevel2;
    public TextMeshProUGUI DeltaPowerLevel2;
    public Image OldPowerLevel3;
    public Image NewPowerLevel3;
    public TextMeshProUGUI DeltaPowerLevel3;
    public GameObject Gold;
    public GameObject Ruby;
    public Button btnOK;
    public Button btnClose;

    internal static UpgradeDialog Show(string dialogTitle, string weaponTitle, Sprite weaponIcon, float weaponLevel,                                   string powerTitle1, string powerTitle2, string powerTitle3,                                   float oldPowerLevel1, float newPowerLevel1, string deltaPowerLevel1,                                   float oldPowerLevel2, float newPowerLevel2, string deltaPowerLevel2,                                   float oldPowerLevel3, float newPowerLevel3, string deltaPowerLevel3,                                   string gold, string ruby,                                   string positiveButtonText, UnityAction OnPositiveButtonClick, UnityAction OnNegativeButtonClick)
    {
        // Open is called before any field of Instance is written.
        UpgradeDialog.Open();

        // Empty titles leave whatever text the label already holds, which may come from an earlier
        // Show.
        if (!TextUtil.Empty(dialogTitle))
        {
            Instance.dialogTitle.text = dialogTitle;
        }

        if (!TextUtil.Empty(weaponTitle))
        {
            Instance.weaponTitle.text = weaponTitle;
        }

        Instance.weaponIcon.sprite = weaponIcon;
        Instance.weaponLevel.fillAmount = weaponLevel;

        if (!TextUtil.Empty(powerTitle1))
        {
            Instance.PowerTitle1.text = powerTitle1;
        }

        if (!TextUtil.Empty(powerTitle2))
        {
            Instance.PowerTitle2.text = powerTitle2;
        }

        if (!TextUtil.Empty(powerTitle3))
        {
            Instance.PowerTitle3.text = powerTitle3;
        }

        // Each currency block is hidden first and shown only when its text is non-empty, so a cost
        // from a previous Show does not stay visible.
        Instance.Gold.SetActive(false);
        if (!TextUtil.Empty(gold))
        {
            Instance.Gold.SetActive(true);
            Instance.Gold.GetComponentInChildren<TextMeshProUGUI>().text = gold;
        }

        Instance.Ruby.SetActive(false);
        if (!TextUtil.Empty(ruby))
        {
            Instance.Ruby.SetActive(true);
            Instance.Ruby.GetComponentInChildren<TextMeshProUGUI>().text = ruby;
        }

        // Any exception while setting the OK label is swallowed, so the rest of the dialog is
        // still filled in.
        try
        {
            if (!TextUtil.Empty(positiveButtonText))
            {
                Instance.btnOK.GetComponentInChildren<TextMeshProUGUI>().text = positiveButtonText;
            } 
        }
        catch (System.Exception)
        {
        }

        // Fill values go straight to the bars, so callers pass fractions from 0 to 1 for both the
        // old and new levels.
        Instance.OldPowerLevel1.fillAmount = oldPowerLevel1;
        Instance.OldPowerLevel2.fillAmount = oldPowerLevel2;
        Instance.OldPowerLevel3.fillAmount = oldPowerLevel3;

        Instance.NewPowerLevel1.fillAmount = newPowerLevel1;
        Instance.NewPowerLevel2.fillAmount = newPowerLevel2;
        Instance.NewPowerLevel3.fillAmount = newPowerLevel3;

        Instance.DeltaPowerLevel1.text = deltaPowerLevel1;
        Instance.DeltaPowerLevel2.text = deltaPowerLevel2;
        Instance.DeltaPowerLevel3.text = deltaPowerLevel3;

        // OK only runs the callback and does not call Hide, so closing after a confirm is left to
        // that callback.
        Instance.btnOK.onClick.AddListener(() => {
            if (OnPositiveButtonClick != null)
            {
                OnPositiveButtonClick();
            }
		});

        // Close runs the callback first and then Hide, which removes both listeners.
        Instance.btnClose.onClick.AddListener(() => {
            if (OnNegativeButtonClick != null)
            {
                OnNegativeButtonClick();
            }
            Hide();
        });

        return Instance;
    }

    /// <summary>
    /// Removing all listeners keeps the lambdas added by one Show from running again after the next
    /// Show adds its own.
    /// </summary>
    public static void Hide()
    {
        Instance.btnOK.onClick.RemoveAllListeners();
        Instance.btnClose.onClick.RemoveAllListeners();
        UpgradeDialog.Close();
    }
}
