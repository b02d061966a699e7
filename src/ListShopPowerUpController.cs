/*
 * Fills a grid with cells for a list of power-up items and reports which one the player picks.
 * Show hooks the grid's load and select callbacks and rebuilds the grid with one cell per item.
 * Each loaded cell is styled from its item, and a selection raises onItemSelected and refreshes
 * the grid. ItemList must be set before Show, which returns early while it is null.
 */
using System.Collections.Generic;
using UnityEngine;
using AddComponent;

public class ListShopPowerUpController : MonoBehaviour
{
    [SerializeField]
    private Grid _grid;
    [SerializeField]
    private ListItemBase _listItem;
    public OnItemSelectedHandler onItemSelected;
    public delegate void OnItemSelectedHandler(int position, BaseBonusAttributeInfor itemInfor);
    public int selectedIndex = 0;
    private List<BaseBonusAttributeInfor> itemList;

    private void HandleOnItemLoadedHandler(ListItemBase item)
    {
        // The modulo wraps indices past the list's end, so index 6 with 4 items reads item 2. The
        // star bar below shows 0.1 at level 1 and (level-1)/(maxLevel-1) otherwise.
        BaseBonusAttributeInfor itemInfor = itemList[item.Index % itemList.Count];

        ((ListWeaponItem)item).SetItemSelected(item.Index == selectedIndex, itemInfor.isUnlock);
        ((ListWeaponItem)item).SetImage(itemInfor.displaySprites.shopSprite);

        // SetUnlock is called only for a locked item with no locked sprite. Locked items that have
        // one get that sprite instead.
        if (!itemInfor.isUnlock)
        {
            if (itemInfor.displaySprites.equipSpriteLocked != null)
            {
                ((ListWeaponItem)item).SetImage(itemInfor.displaySprites.equipSpriteLocked);
            }
            else
            {
                ((ListWeaponItem)item).SetUnlock(itemInfor.isUnlock);
            }
        }

        ((ListWeaponItem)item).SetStarLevel(itemInfor.level == 1 ? 0.1F : (float)(itemInfor.level - 1) / (itemInfor.maxLevel - 1));
    }

    private void HandleOnItemSelectedHandler(ListItemBase item)
    {
        ((ListWeaponItem)item).SetItemSelected();

        if (onItemSelected != null)
        {
            // The list is indexed directly here, without the wrapping used when loading.
            onItemSelected(item.Index, itemList[item.Index]);
        }
        _grid.NotifyDataSetChange();
    }

    public void NotifyDataSetChange()
    {
        _grid.NotifyDataSetChange();
    }

    public List<BaseBonusAttributeInfor> ItemList
    {
        get
        {
            return itemList;
        }
        set
        {
            itemList = value;
        }
    }

    public void Show(int focusIndex = 0)
    {
        if (itemList == null)
        {
            return;
        }

        _grid.onItemLoaded = HandleOnItemLoadedHandler;
        _grid.onItemSelected = HandleOnItemSelectedHandler;

        // Destroy runs before Create, so each Show rebuilds the cells from the current list.
        _grid.Destroy();
        _grid.Create(itemList.Count, _listItem);

        _grid.gameObject.SetActive(true);
    }
}
