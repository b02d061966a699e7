/*
 * Shows the panel with its indicator aligned to a tapped slot, optionally loading a new weapon
 * list first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FloatingEquipPanel : MonoBehaviour {

    public Image indicator;
    public ListEquipWeaponController listEquipWeaponController;

    public FloatingEquipPanel() {}

    public void Show(Vector3 position) {
        this.gameObject.SetActive(true);
        // Only x follows the tap; the indicator's y and z stay unchanged.
        indicator.transform.position = new Vector3(position.x, indicator.transform.position.y, indicator.transform.position.z);
        listEquipWeaponController.Show();
    }

    public void Show(Vector3 position, List<BaseWeaponInfor> weaponList) {
        // Set before showing, so the list is already replaced when the controller's Show runs.
        listEquipWeaponController.WeaponList = weaponList;
        this.Show(position);
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }
}
