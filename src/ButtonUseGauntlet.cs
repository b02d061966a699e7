/*
 * Button that spends one gauntlet use per click through InfinityGauntletManager and shows how many
 * uses are left. The whole GameObject is hidden when remote settings turn the mode off or no uses
 * remain. OnEnable refreshes the count each time the object is re-enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonUseGauntlet : MonoBehaviour
{
    public TextMeshProUGUI textTimeUseLefts;

    private Button buttonUseGauntlet;

    private void Start()
    {
        if (!RemoteSettingsConfig.InfinityModeEnable)
        {
            SetActiveButtonGauntlet(false);
            return;
        }

        buttonUseGauntlet = GetComponent<Button>();
        buttonUseGauntlet.onClick.AddListener(OnClickButtonGauntlet);

        // With zero or fewer uses, the object is hidden; the listener stays for when it is shown again.
        if (SingletonBehaviour<InfinityGauntletManager>.Instance.GetGauntletTimesLeft() <= 0)
        {
            SetActiveButtonGauntlet(false);

            return;
        }

        SetActiveButtonGauntlet(true);

        SetTextTimeUseLefts(SingletonBehaviour<InfinityGauntletManager>.Instance.GetGauntletTimesLeft());
    }

    private void OnClickButtonGauntlet()
    {
        // Ignores clicks once no uses remain, before anything is spent.
        if (SingletonBehaviour<InfinityGauntletManager>.Instance.GetGauntletTimesLeft() <= 0) { return; }

        SingletonBehaviour<InfinityGauntletManager>.Instance.ActiveGauntlet();

        // The count is read again after ActiveGauntlet so the label reflects the use just spent.
        SetTextTimeUseLefts(SingletonBehaviour<InfinityGauntletManager>.Instance.GetGauntletTimesLeft());

        // Hides the button after the last use, for example 1 left, click, 0 left, deactivated.
        if (SingletonBehaviour<InfinityGauntletManager>.Instance.GetGauntletTimesLeft() <= 0)
        {
            SetActiveButtonGauntlet(false);
        }
    }

    private void SetActiveButtonGauntlet(bool enable)
    {
        // Deactivates the whole GameObject rather than just making the Button non-interactable,
        // which also triggers OnDisable.
        gameObject.SetActive(enable);
    }

    private void SetTextTimeUseLefts(int amount)
    {
        textTimeUseLefts.text = amount.ToString();
    }

    /// <summary>
    /// In Unity this runs before Start on first activation and again on every re-enable, so the
    /// label refreshes whenever the object reappears.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("OnEnable");

        if (!RemoteSettingsConfig.InfinityModeEnable)
        {
            SetActiveButtonGauntlet(false);
            return;
        }

        SetTextTimeUseLefts(SingletonBehaviour<InfinityGauntletManager>.Instance.GetGauntletTimesLeft());
    }

    private void OnDisable()
    {
        Debug.Log("Disable");
    }
}
