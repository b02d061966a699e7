/*
 * Dialog that lists the active guns as icons and shows the combo goal and gold reward. Show opens
 * the dialog, stores the reward and then builds the list. Awake also hands ShowWeaponsEquiped to
 * EquipWeaponTest as its init callback, so the list is rebuilt when weapons finish initialising.
 * Closing runs an optional callback before the dialog closes.
 */
using DG.Tweening;
using EasyUI.PickerWheelUI;
using System;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class PopupComboInformations : Dialog<PopupComboInformations>
{
    [Header ("Description Panel")]
    public GameObject weaponItemPrefab;

    public Transform scrollWeapons;

    public TextMeshProUGUI textComboGoal;

    public Button buttonClosePanelInfor;

    public TextMeshProUGUI txtGold;

    private System.Action OnClosePanelInfor;

    OpCoin reward;

    protected override void Awake() 
    {
        base.Awake();
        buttonClosePanelInfor.onClick.AddListener(OnClickButtonCloseInfor);
        // Plain assignment replaces any callback EquipWeaponTest already held, so only the most
        // recent dialog instance gets notified.
        InstanceManager<EquipWeaponTest>.Instance.OnInitWeaponsSuccess = ShowWeaponsEquiped;
    }

    private void OnClickButtonCloseInfor()
    {
        OnClosePanelInfor?.Invoke();

        Close();
    }

    private void ShowWeaponsEquiped() 
    {
        // Clearing first stops icons from piling up when this runs both from Show and from the
        // init callback.
        scrollWeapons.gameObject.RemoveAllChild();

        foreach (GameObject weaponObject in SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns)
        {
            GameObject weaponItem = Instantiate(weaponItemPrefab);
            weaponItem.transform.SetParent(scrollWeapons);
            weaponItem.transform.localScale = Vector3.one;
            weaponItem.GetComponent<Image>().sprite = weaponObject.GetComponent<BaseWeapon>().displaySprites.equipSprite;
            weaponItem.SetActive(true);
        }

        textComboGoal.text = InstanceManager<ComboModeController>.Instance.ComboModeData.Goal.ToString("N0");
        // Reads the reward stored by Show, so the gold shown is the one passed to the latest Show
        // call.
        txtGold.text = reward.gold.ToString("N0");
    }

    #region Static method
    public static void Show(OpCoin reward, System.Action onClose = null) 
    {
        Dialog<PopupComboInformations>.Open();

        // The reward has to be stored before ShowWeaponsEquiped reads it on the next line.
        Instance.reward = reward;

        Instance.ShowWeaponsEquiped();

        Instance.OnClosePanelInfor = onClose;
    }

    /// <summary>
    /// The empty override means the back button does nothing while this dialog is open.
    /// </summary>
    public override void OnBackPressed()
    {
        
    }
    #endregion
}
