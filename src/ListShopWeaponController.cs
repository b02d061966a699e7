/*
 * Fills a grid with cells for a list of weapons and reports which one the player picks. Show hooks
 * the grid's load and select callbacks, then rebuilds the grid with one cell per weapon. Each
 * loaded cell is styled from its weapon, and a selection raises onWeaponSelected and refreshes the
 * grid. WeaponList must be set before Show, which returns early while it is null. GetList exposes
 * the grid to other code.
 */
using System.Collections.Generic;
using UnityEngine;
using AddComponent;

public class ListShopWeaponController : MonoBehaviour
{

    [SerializeField]
    private Grid _grid;
    [SerializeField]
    private ListItemBase _gridItem;
    public OnWeaponSelectedHandler onWeaponSelected;
    public delegate void OnWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfor);
    public int selectedIndex = 0;
    private List<BaseWeaponInfor> weaponList;
    public GameObject ak47Object;

    private void HandleOnItemLoadedHandler(ListItemBase item)
    {
        // The modulo wraps indices past the list's end, so index 5 with 3 weapons reads weapon 2.
        // Cells use equipSprite, and the star bar shows 0.1 at level 1 and (level-1)/(maxLevel-1)
        // otherwise.
        BaseWeaponInfor weaponInfor = weaponList[item.Index % weaponList.Count];

        ((ListWeaponItem)item).SetItemSelected(item.Index == selectedIndex, weaponInfor.isUnlock);
        ((ListWeaponItem)item).SetImage(weaponInfor.displaySprites.equipSprite);
        ((ListWeaponItem)item).SetUnlock(true);

        // A locked weapon shows its locked sprite when one exists. Otherwise the cell is passed
        // the weapon's locked state, undoing the SetUnlock(true) above.
        if (!weaponInfor.isUnlock)
        {
            if (weaponInfor.displaySprites.equipSpriteLocked != null)
            {
                ((ListWeaponItem)item).SetImage(weaponInfor.displaySprites.equipSpriteLocked);
            }
            else
            {
                ((ListWeaponItem)item).SetUnlock(weaponInfor.isUnlock);
            }
        }

        ((ListWeaponItem)item).SetStarLevel(weaponInfor.level == 1 ? 0.1F : (float)(weaponInfor.level - 1) / (weaponInfor.maxLevel - 1));

        // Whenever the cell at index 1 is loaded, its game object is stored in the public
        // ak47Object field.
        if (item.Index == 1)
        {
            ak47Object = item.gameObject;
        }
    }

    private void HandleOnItemSelectedHandler(ListItemBase item)
    {
        ((ListWeaponItem)item).SetItemSelected();

        if (onWeaponSelected != null)
        {
            // The list is indexed directly here, without the wrapping used when loading.
            onWeaponSelected(item.Index, weaponList[item.Index]);
        }
        _grid.NotifyDataSetChange();
    }

    public void NotifyDataSetChange()
    {
        _grid.NotifyDataSetChange();
    }

    public List<BaseWeaponInfor> WeaponList
    {
        get
        {
            return weaponList;
        }
        set
        {
            weaponList = value;
        }
    }

    public void Show(int focusIndex = 0)
    {
        if (weaponList == null)
        {
            return;
        }

        _grid.onItemLoaded = HandleOnItemLoadedHandler;
        _grid.onItemSelected = HandleOnItemSelectedHandler;

        _grid.Destroy();
        // Destroy clears the old cells before Create builds WeaponList.Count new ones.
        _grid.Create(weaponList.Count, _gridItem);

        _grid.gameObject.SetActive(true);
    }

    public Grid GetList()
    {
        return _grid;
    }
}
