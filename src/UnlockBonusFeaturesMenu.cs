/*
 * Opens the unlock-bonus-features dialog, hooks its close button to Close and closes it
 * automatically after autoCloseDelay seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class UnlockBonusFeaturesMenu : Dialog<UnlockBonusFeaturesMenu>
{

    public Button btnClose;
    public float autoCloseDelay = 3.0f;
    static UnityAction acs;

	public static void Show()
	{
		Open();
        Instance.btnClose.onClick.AddListener(Close);
        Instance.AutoClose();
	}

    private void AutoClose()
    {
        // A delay of zero or less turns auto close off.
        if (autoCloseDelay <= 0)
            return;
        StartCoroutine(DoClose(autoCloseDelay));
    }

    private IEnumerator DoClose(float delay)
    {
        yield return new WaitForSeconds(delay);
        Close();
    }
}
