/*
 * Drives the shop screen, which has a list and detail panel for weapons and another pair for
 * items. Start takes both lists from PlayerEquipmentsManager, connects list selection to the
 * detail panels, and connects the detail panels' upgrade buttons to confirmation dialogs.
 * Confirming a dialog sends the unlock or upgrade to EquipmentsStore. On success the callback
 * replaces the entry at the same position in the shared list and reshows both panels; on failure
 * it offers to open the bank. weaponInforList and itemInforList are the state that the panels and
 * these callbacks share.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ShopMenu : SimpleMenu<ShopMenu> {

	public TopBarMenu topBarMenu;
	

	public ListShopWeaponController weaponListPanel;
	public WeaponShopDetail weaponDetailPanel;

	public ListShopItemController itemListPanel;
	public ItemShopDetail itemDetailPanel;

	/// <summary>
	/// These lists are replaced in Start when a PlayerEquipmentsManager exists; otherwise the
	/// serialized lists stay. Positions reported by the panels index into these lists.
	/// </summary>
	public List<BaseWeaponInfor> weaponInforList;
	public List<BaseItemInfor> itemInforList;

	/// <summary>
	/// Found in Start. It performs unlocks and upgrades and reports each result through a callback.
	/// </summary>
	private EquipmentsStore equipmentsStore;

	private PlayerEquipmentsManager playerEquipmentsManager;

	/// <summary>
	/// Must run before any selection or upgrade handler, because it fills the lists and lookups
	/// those handlers read.
	/// </summary>
	void Start () {
		equipmentsStore = FindObjectOfType<EquipmentsStore>();
		playerEquipmentsManager = FindObjectOfType<PlayerEquipmentsManager>();

		if (playerEquipmentsManager != null)
        {
            weaponInforList = playerEquipmentsManager.GetWeaponInforList();
            itemInforList = playerEquipmentsManager.GetItemInforList();
        }
		if (weaponListPanel != null)
		{
			// Starts with the first entry selected, matching the detail shown by the calls at the
			// end of Start.
			weaponListPanel.selectedIndex = 0;
			weaponListPanel.onWeaponSelected = OnShopWeaponSelectedHandler;
			weaponListPanel.WeaponList = weaponInforList;
			weaponListPanel.Show(0);
		}
		if (weaponDetailPanel != null)
		{
			weaponDetailPanel.onUpgradeButtonHandler = OnUpgradeWeaponButtonHander;
		}

		// Item
		if (itemListPanel != null)
		{
			itemListPanel.selectedIndex = 0;
			itemListPanel.onItemSelected = OnShopItemSelectedHandler;
			itemListPanel.ItemList = itemInforList;
			itemListPanel.Show(0);
		}
		if (itemDetailPanel != null)
		{
			itemDetailPanel.onUpgradeButtonHandler = OnUpgradeItemButtonHandler;
		}

		// The top bar's back, ruby and gold buttons route to this menu. The currency buttons open
		// the bank with a source string.
		topBarMenu.BtnLeftAction = OnBackPressed;
		topBarMenu.BtnRubyAction = OnRubyButtonClick;
    	topBarMenu.BtnGoldAction = OnGoldButtonClick;


		// Fills both detail panels with the first entry. Both lists must be non-empty here,
		// because index 0 is read directly.
		OnShopWeaponSelectedHandler(0, weaponInforList[0]);
		OnShopItemSelectedHandler(0, itemInforList[0]);
	}

	/// <summary>
	/// Keeps the list highlight and the detail panel on the same position. Either panel may be
	/// absent.
	/// </summary>
	void OnShopItemSelectedHandler(int position, BaseItemInfor itemInfor)
	{
		if (itemListPanel != null)
		{
			itemListPanel.selectedIndex = position;
		}
		if (itemDetailPanel != null)
		{
			itemDetailPanel.Show(position, itemInfor);
		}
	}

	/// <summary>
	/// Builds the confirmation dialog for an item. A locked item shows UNLOCK with its unlock cost.
	/// An unlocked item shows UPGRADE with its regular cost, and its next-level stats come from the
	/// upgrader for its type.
	/// </summary>
	void OnUpgradeItemButtonHandler(int position, BaseItemInfor itemInfor)
	{
		if (itemInfor == null)
			return;

		string UPGRADE_ACTION = "UPGRADE";

		OpCoin cost = itemInfor.Cost;
		BaseItemInfor nextItemInfor = null;

		if (itemInfor.isUnlock == false)
		{
			UPGRADE_ACTION = "UNLOCK";
			cost = itemInfor.costToUnlock;
		}
		else
		{
			BaseItemUpgrader<BaseItemInfor> itemUpgrader = playerEquipmentsManager != null ? playerEquipmentsManager.GetItemUpgrader(itemInfor.type) : null;
			if (itemUpgrader != null)
			{
				// nextItemInfor stays null for a locked item or a missing upgrader. In that case
				// each old bar is 0 and each new bar shows the current stats.
				nextItemInfor = itemUpgrader.GetInfor(itemUpgrader.currentLevel + 1);
			}
		}

		// Example: level 3 with maxLevel 6 gives 3 / 5 = 0.6. Level 0 is forced to 0.1.
		float weaponProggessValue = ((float)itemInfor.level / ((float)itemInfor.maxLevel - 1));
		if (itemInfor.level == 0)
		{
			weaponProggessValue = 0.1f;
		}

		// Each bar is a ratio against a GameConfig limit. Damage and duration are divided by their
		// maxima. Cool down is minItemCoolDownDelay divided by delay, so a shorter delay gives a
		// longer bar: a minimum of 2 with delay 4 gives 0.5, and a delay of 0 gives 0. A cost of
		// zero or less is left blank; other costs get thousands separators.
		new UpgradeDialogBuilder()
			.SetDialogTitle(UPGRADE_ACTION)
			.SetWeaponTitle(itemInfor.title)			
			.SetWeaponIcon(itemInfor.displaySprites.equipSprite)
			.SetWeaponLevel(weaponProggessValue)
			.SetPowerTitle1("Damage")
			.SetOldPowerLevel1(nextItemInfor == null ? 0 : (itemInfor.damage / GameConfig.Instance.maxWeaponDamage))
			.SetNewPowerLevel1(nextItemInfor == null ? (itemInfor.damage / GameConfig.Instance.maxWeaponDamage) : (nextItemInfor.damage / GameConfig.Instance.maxWeaponDamage))
			.SetPowerTitle2("Cool Down")
			.SetOldPowerLevel2(nextItemInfor == null ? 0 : (itemInfor.delay == 0 ? 0 : GameConfig.Instance.minItemCoolDownDelay / itemInfor.delay))
			.SetNewPowerLevel2(nextItemInfor == null ? (itemInfor.delay == 0 ? 0 : GameConfig.Instance.minItemCoolDownDelay / itemInfor.delay) : (nextItemInfor.delay == 0 ? 0 : GameConfig.Instance.minItemCoolDownDelay / nextItemInfor.delay))
			.SetPowerTitle3("Duration")
			.SetOldPowerLevel3(nextItemInfor == null ? 0 : (itemInfor.duration / GameConfig.Instance.maxItemDuration))
			.SetNewPowerLevel3(nextItemInfor == null ? (itemInfor.duration / GameConfig.Instance.maxItemDuration) : (nextItemInfor.duration / GameConfig.Instance.maxItemDuration))
			.SetCostInGold(cost.gold <= 0 ? string.Empty : cost.gold.ToString("N0"))
			.SetCostInRuby(cost.ruby <= 0 ? string.Empty : cost.ruby.ToString("N0"))
			.SetOnPositiveButtonClick(() =>
			{
				// The lambda uses the position and itemInfor captured when the dialog was built.
				UpgradeDialog.Hide();
				UpgradeItem(position, itemInfor);
			})
			.Show();
	}

	/// <summary>
	/// Locked items go through UnlockItem and unlocked items through UpgradeItem. Each callback
	/// changes the shop only on OK with a non-null result.
	/// </summary>
	void UpgradeItem(int position, BaseItemInfor itemInfor)
	{
		if (itemInfor == null)
			return;

		if (itemInfor.isUnlock == false)
		{
			equipmentsStore.UnlockItem(itemInfor, delegate (Response response, BaseItemInfor unlockedItem)
			{
				if (response.status == ResponseStatus.OK) {
					if (unlockedItem != null)
					{
						// The returned object replaces the old entry, so later dialogs read its
						// new level and unlock state. The list is reassigned and reshown from the
						// top, and the detail panel shows the new entry.
						itemInforList[position] = unlockedItem;
						itemListPanel.ItemList = itemInforList;
						itemListPanel.Show(0);

						if (itemDetailPanel != null)
						{
							itemDetailPanel.Show(position, unlockedItem);
						}
					}
				}
				else {
					// Every non-OK status shows this same notice. OK opens the bank; close only
					// hides the notice.
					new DialogBuilder()
					.SetTitle("NOTICE")
					.SetMessage("You don't have enough gems!\nGo and buy some gems now?")
					.SetOnPositiveButtonClick(OnClickedPopupOK)
					.SetOnNegativeButtonClick(OnClickedPopupClose)
					.Show();
				}
			});
		}
		else
		{
			equipmentsStore.UpgradeItem(itemInfor, delegate (Response response, BaseItemInfor upgradedItem)
			{
				if (response.status == ResponseStatus.OK) {
					if (upgradedItem != null)
					{
						itemInforList[position] = upgradedItem;
						itemListPanel.ItemList = itemInforList;
						itemListPanel.Show(0);

						if (itemDetailPanel != null)
						{
							itemDetailPanel.Show(position, upgradedItem);
						}
					}
				}
				else {
					new DialogBuilder()
					.SetTitle("NOTICE")
					.SetMessage("You don't have enough gems!\nGo and buy some gems now?")
					.SetOnPositiveButtonClick(OnClickedPopupOK)
					.SetOnNegativeButtonClick(OnClickedPopupClose)
					.Show();
				}				
			});
		}
	}

	/// <summary>
	/// The weapon counterpart of item selection. The third argument to Show is always false here.
	/// </summary>
	void OnShopWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfo)
	{
		if (weaponListPanel != null)
		{
			weaponListPanel.selectedIndex = position;
		}
		if (weaponDetailPanel != null)
		{
			weaponDetailPanel.Show(position, weaponInfo, false);
		}
	}

	/// <summary>
	/// Works like the item dialog, but its bars are damage, fire rate and clip size, and no power
	/// titles are set. The fire-rate bar is minWeaponFireRate / fireRate. The clip bar is cast to
	/// float to avoid integer division: 30 ammo over a maximum of 120 gives 0.25.
	/// </summary>
	void OnUpgradeWeaponButtonHander(int position, BaseWeaponInfor weaponInfor)
	{
		if (weaponInfor == null)
			return;

		string UPGRADE_ACTION = "UPGRADE";

		OpCoin cost = weaponInfor.Cost;
		BaseWeaponInfor nextWeaponInfor = null;

		if (weaponInfor.isUnlock == false)
		{
			UPGRADE_ACTION = "UNLOCK";
			cost = weaponInfor.costToUnlock;
		}
		else
		{
			BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader = playerEquipmentsManager != null ? playerEquipmentsManager.GetWeaponUpgrader(weaponInfor.type) : null;
			if (weaponUpgrader != null)
			{
				nextWeaponInfor = weaponUpgrader.GetInfor(weaponUpgrader.currentLevel + 1);
			}
		}

		float weaponProggessValue = ((float)weaponInfor.level / ((float)weaponInfor.maxLevel - 1));
		if (weaponInfor.level == 0)
		{
			weaponProggessValue = 0.1f;
		}

		new UpgradeDialogBuilder()
			.SetDialogTitle(UPGRADE_ACTION)
			.SetWeaponTitle(weaponInfor.title)			
			.SetWeaponIcon(weaponInfor.displaySprites.equipSprite)
			.SetWeaponLevel(weaponProggessValue)
			.SetOldPowerLevel1(nextWeaponInfor == null ? 0 : (weaponInfor.damage / GameConfig.Instance.maxWeaponDamage))
			.SetNewPowerLevel1(nextWeaponInfor == null ? (weaponInfor.damage / GameConfig.Instance.maxWeaponDamage) : (nextWeaponInfor.damage / GameConfig.Instance.maxWeaponDamage))
			.SetOldPowerLevel2(nextWeaponInfor == null ? 0 : (weaponInfor.fireRate == 0 ? 0 : GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate))
			.SetNewPowerLevel2(nextWeaponInfor == null ? (weaponInfor.fireRate == 0 ? 0 : GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate) : (nextWeaponInfor.fireRate == 0 ? 0 : GameConfig.Instance.minWeaponFireRate / nextWeaponInfor.fireRate))
			.SetOldPowerLevel3(nextWeaponInfor == null ? 0 : ((float)weaponInfor.ammoInClip / (float)GameConfig.Instance.maxWeaponBackpackAmmo))
			.SetNewPowerLevel3(nextWeaponInfor == null ? ((float)weaponInfor.ammoInClip / (float)GameConfig.Instance.maxWeaponBackpackAmmo) : ((float)nextWeaponInfor.ammoInClip / (float)GameConfig.Instance.maxWeaponBackpackAmmo))
			.SetCostInGold(cost.gold <= 0 ? string.Empty : cost.gold.ToString("N0"))
			.SetCostInRuby(cost.ruby <= 0 ? string.Empty : cost.ruby.ToString("N0"))
			.SetOnPositiveButtonClick(() =>
			{
				UpgradeDialog.Hide();
				UpgradeWeapon(position, weaponInfor);
			})
			.Show();
	}

	/// <summary>
	/// The weapon counterpart of UpgradeItem. After a successful result it also calls UpgradeTime
	/// on the detail panel.
	/// </summary>
	void UpgradeWeapon(int position, BaseWeaponInfor weaponInfor)
	{
		if (weaponInfor == null)
			return;

		if (weaponInfor.isUnlock == false)
		{
			equipmentsStore.UnlockWeapon(weaponInfor, delegate (Response response, BaseWeaponInfor unlockedWeapon)
			{
				if (response.status == ResponseStatus.OK) {
					if (unlockedWeapon != null)
					{
						weaponInforList[position] = unlockedWeapon;
						weaponListPanel.WeaponList = weaponInforList;
						weaponListPanel.Show(0);

						if (weaponDetailPanel != null)
						{
							weaponDetailPanel.Show(position, unlockedWeapon, false);
						}

						weaponDetailPanel.UpgradeTime();
					}
				}
				else {
					new DialogBuilder()
					.SetTitle("NOTICE")
					.SetMessage("You don't have enough gems!\nGo and buy some gems now?")
					.SetOnPositiveButtonClick(OnClickedPopupOK)
					.SetOnNegativeButtonClick(OnClickedPopupClose)
					.Show();
				}
			});
		}
		else
		{
			equipmentsStore.UpgradeWeapon(weaponInfor, delegate (Response response, BaseWeaponInfor upgradedWeapon)
			{
				if (response.status == ResponseStatus.OK) {
					if (upgradedWeapon != null)
					{
						weaponInforList[position] = upgradedWeapon;
						weaponListPanel.WeaponList = weaponInforList;
						weaponListPanel.Show(0);

						if (weaponDetailPanel != null)
						{
							weaponDetailPanel.Show(position, upgradedWeapon, false);
						}

						weaponDetailPanel.UpgradeTime();
					}
				}
				else {
					new DialogBuilder()
					.SetTitle("NOTICE")
					.SetMessage("You don't have enough gems!\nGo and buy some gems now?")
					.SetOnPositiveButtonClick(OnClickedPopupOK)
					.SetOnNegativeButtonClick(OnClickedPopupClose)
					.Show();
				}				
			});
		}
	}

	/// <summary>
	/// OK hides the notice and then opens the bank with a source string for this shop dialog.
	/// </summary>
	void OnClickedPopupOK() {
		DialogMenu.Hide();
		BankMenu.Show("shop_menu_go_bank");
	}

	void OnClickedPopupClose() {
		DialogMenu.Hide();
	}

	/// <summary>
	/// Public, so scene buttons can call these too. Each passes its own source string to
	/// BankMenu.Show.
	/// </summary>
	public void OnRubyButtonClick () {
       BankMenu.Show("shop_menu_topbar_ruby");
    }

    public void OnGoldButtonClick () {
       BankMenu.Show("shop_menu_topbar_gold");
    }

}
