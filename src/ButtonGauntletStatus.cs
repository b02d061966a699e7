/*
 * Shows the stone-collection button only when the remote setting enables the mode and at least one
 * level or stage is completed; a click opens the gauntlet menu.
 */
using UnityEngine;

public class ButtonGauntletStatus : MonoBehaviour
{
    int TotalStones
    {
        get
        {
            return SingletonBehaviour<InfinityGauntletManager>.Instance.GetTotalStones();
        }
    }

    void Start()
    {
        if (RemoteSettingsConfig.InfinityModeEnable == false)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(PlayerPrefsManager.GetCompletedLevel() > 0 || PlayerPrefsManager.GetCompletedStage() > 0);
    }

    public void OnBecameVisible()
    {
        // Repeats the progress check but not the remote-setting check.
        gameObject.SetActive(PlayerPrefsManager.GetCompletedLevel() > 0 || PlayerPrefsManager.GetCompletedStage() > 0);
    }

    public void OnClick()
    {
        InfinityGauntletMenu.Show();
    }
}
