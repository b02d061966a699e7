/*
 * The ammo HUD. Each weapon type has its own clip bar, and only the bar of the gun in hand shows;
 * it fills with the rounds left in the clip and counts the clips left in the backpack. The ammo
 * text counts the rounds in the clip of the gun in hand.
 */
using UnityEngine;

public class AmmunitionBeltBar : MonoBehaviour
{
    public AmmoClipBar[] clipBars;
    public AmmoUIProgress ammoText;

    private BaseWeapon activeWeapon;

    private void Awake()
    {
        EventManager.Instance.AddListener<Event_WeaponSwitching>(OnWeaponSwitching);
        EventManager.Instance.AddListener<Event_WeaponChangedAmmo>(OnWeaponChangedAmmo);
        EventManager.Instance.AddListener<Event_WeaponReloaded>(OnWeaponReloaded);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<Event_WeaponSwitching>(OnWeaponSwitching);
        EventManager.Instance.RemoveListener<Event_WeaponChangedAmmo>(OnWeaponChangedAmmo);
        EventManager.Instance.RemoveListener<Event_WeaponReloaded>(OnWeaponReloaded);
    }

    private void OnWeaponSwitching(Event_WeaponSwitching eventParam)
    {
        activeWeapon = eventParam.weapon;
        foreach (var bar in clipBars)
        {
            bar.clipBar.gameObject.SetActive(bar.type == activeWeapon.type);
        }
        ShowAmmo(activeWeapon);
    }

    private void OnWeaponChangedAmmo(Event_WeaponChangedAmmo eventParam)
    {
        ShowAmmo(eventParam.weapon);
    }

    private void OnWeaponReloaded(Event_WeaponReloaded eventParam)
    {
        ShowAmmo(eventParam.weapon);
    }

    private void ShowAmmo(BaseWeapon weapon)
    {
        foreach (var bar in clipBars)
        {
            if (bar.type == weapon.type)
            {
                bar.clipBar.ShowProgress((float)weapon.CurrentAmmoInClip / weapon.ammoInClip, weapon.RestClip);
            }
        }

        if (weapon == activeWeapon && ammoText != null)
        {
            ammoText.ShowProgress(weapon.CurrentAmmoInClip);
        }
    }
}
