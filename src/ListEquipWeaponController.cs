/*
 * Shows a scrolling list of weapons with an extra first entry that clears the equipped slot, and
 * reports taps through two callbacks. WeaponList and ClearEquipSprite must be set before Show,
 * which rebuilds the list each time it is called.
 */
using System.Collections.Generic;
using AddComponent;
using UnityEngine;


#pragma warning disable 649

public class ListEquipWeaponController : MonoBehaviour
{
	public delegate void OnWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfor);

	public delegate void OnClearEquipHandler();

	[SerializeField]
	private List _list;

	[SerializeField]
	private ListItemBase _listItem;

	public OnWeaponSelectedHandler onWeaponSelected;

	public OnClearEquipHandler onClearEquip;

	private Sprite clearEquipSprite;

	private List<BaseWeaponInfor> weaponList;

	private void HandleOnItemLoadedHandler(ListItemBase item)
	{
		// Index 0 is the clear-slot entry, and weapon entries are shifted by one.
		if (item.Index == 0) {
			var clearSlotBtn = item as ListWeaponItem;
			clearSlotBtn.SetImage(clearEquipSprite);
			return;
		}
		// With 3 weapons the list has 4 entries, and entry 2 shows weapons[1].
		var weapon = weaponList[(item.Index - 1) % weaponList.Count];

		(item as ListWeaponItem).SetImage(weapon.displaySprites.equipSprite);
	}

	private void HandleOnItemSelectedHandler(ListItemBase item)
	{
		if (item.Index == 0) {
			if (onClearEquip != null)
				onClearEquip();
			return;
		}

		if (onWeaponSelected != null) {
			// Reports the position in WeaponList, not the list entry index.
			onWeaponSelected(item.Index - 1, weaponList[item.Index - 1]);
		}
	}

	public void Show()
	{
		if (weaponList == null) {
			return;
		}
		
		this._list.onItemLoaded = this.HandleOnItemLoadedHandler;
		this._list.onItemSelected = this.HandleOnItemSelectedHandler;
		this._list.Destroy();
		// Adds one extra entry for the clear-slot button.
		this._list.Create(weaponList.Count + 1, _listItem);
		this._list.gameObject.SetActive(true);
	}

	public List<BaseWeaponInfor> WeaponList {
		set { weaponList = value; }
		get { return weaponList; }
	}

	public Sprite ClearEquipSprite {
		get { return clearEquipSprite; }
		set { clearEquipSprite = value; }
	}
}
