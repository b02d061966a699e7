using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon buttons of the game play screen, one per equipped gun in the order the player
/// equipped them. Tapping a button takes that gun out; the button of the gun in hand is not
/// interactable.
/// </summary>
public class InGameWeaponList : MonoBehaviour
{
    public Button[] weaponButtons;

    private int activeIndex = -1;

    public void SetWeaponList(BaseWeapon[] weapons)
    {
        for (int i = 0; i < weaponButtons.Length; i++)
        {
            bool hasWeapon = i < weapons.Length;
            weaponButtons[i].gameObject.SetActive(hasWeapon);
            if (!hasWeapon)
            {
                continue;
            }

            weaponButtons[i].image.sprite = weapons[i].displaySprites.equipSprite;

            int index = i;
            weaponButtons[i].onClick.RemoveAllListeners();
            weaponButtons[i].onClick.AddListener(() => Active(index));
        }
    }

    public void Active(int index)
    {
        if (index == activeIndex)
        {
            return;
        }
        activeIndex = index;

        Finder.Instance.playerController.SwitchGun(index);

        for (int i = 0; i < weaponButtons.Length; i++)
        {
            weaponButtons[i].interactable = i != index;
        }
    }
}
