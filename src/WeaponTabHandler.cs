/*
 * Drives the weapon equip tab, which has a list panel of weapon infos, a detail panel and a row of
 * equip slots. Start wires the callbacks, empties the slots, re-equips the saved weapons (or the
 * first weapon if none are saved) and selects the first weapon. selectedList holds the equipped
 * weapon types; each change is saved through PlayerPrefsManager and raises OnWeaponEquipChange.
 * The upgrade button opens a dialog comparing current and next-level stats. Confirming it unlocks
 * or upgrades through EquipmentsStore, swaps the list entry, refreshes panels and slots and logs
 * an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using Firebase.Analytics;

public class WeaponTabHandler : MonoBehaviour 
{
	#region Properties
	/// <summary>
	/// Slot 0 is never emptied by unequipping, because the removal loop starts at slot 1.
	/// </summary>
	[SerializeField]
	private EquipSlot[] equipSlots;

	/// <summary>
	/// List panel gun details menu
	/// </summary>
	public ListShopWeaponController listPanel;
	
	/// <summary>
	/// gun details menu
	/// </summary>
	public WeaponShopDetail detailPanel;

	[SerializeField]
	private EquipTab equipTab;

	/// <summary>
	/// Indexes match the list panel positions; an entry is replaced after a successful unlock or
	/// upgrade.
	/// </summary>
	private List<BaseWeaponInfor> inforList;
	private EquipmentsStore equipmentsStore;
	private PlayerEquipmentsManager playerEquipmentsManager;

    /// <summary>
    /// Types of the equipped weapons, in the order they were equipped; Build turns this into active
    /// guns.
    /// </summary>
    private List<WEAPON_TYPE> selectedList = new List<WEAPON_TYPE>();

    #endregion

    #region Unity

    // Use this for initialization
    void Start () 
	{
		equipmentsStore = Finder.Instance.equipmentsStore;
		playerEquipmentsManager = Finder.Instance.playerEquipmentsManager;
		if(playerEquipmentsManager != null)
			inforList = playerEquipmentsManager.GetWeaponInforList();

		//List panel initializing
		if(listPanel != null)
		{
			listPanel.selectedIndex = 0;
			listPanel.onWeaponSelected = InListSelectedHandler;
			listPanel.WeaponList = inforList;
			listPanel.Show(0);
		}
		
		//details panel initializing
		if(detailPanel != null)
		{
			detailPanel.onEquipButtonHandler = OnEquipHandler;
			detailPanel.onUpgradeButtonHandler = OnUpgradeHander;
		}

		if(equipSlots != null)
		{
			for(int i=0; i<equipSlots.Length; i++)
			{
				// Each slot's click lambda needs its own copy of the index, not the shared loop
				// variable.
				int pos = i;
				equipSlots[pos].Empty();
				equipSlots[pos].OnClick(()=>
				{
					OnEquipedSlotClick(pos, equipSlots[pos]);
				});
			}
		}
			
		// Saved types are re-equipped in saved order through OnEquipHandler, which rewrites the
		// saved list after each one; a saved type absent from inforList is skipped.
		var listEquip = PlayerPrefsManager.GetEquipedWeapon();
		if(listEquip == null || listEquip.Count <= 0)
		{
			OnEquipHandler(0, inforList[0]);
		}
		else
		{
			foreach(WEAPON_TYPE item in listEquip)
			{
				for(int i=0; i<inforList.Count; i++)
				{
					var inforItem = inforList[i];
					if(item == inforItem.type)
					{
						OnEquipHandler(i, inforItem);
						break;
					}
				}
			}
		}

		// The detail panel starts on the first weapon.
		InListSelectedHandler(0, inforList[0]);
	}

	public void Build()
	{
		var result = playerEquipmentsManager.BuildWeapons(selectedList);
		SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns = result;
	}

	#endregion

	#region Event Controllers

	/// <summary>
	/// Switches to the equip tab, then shows the slot's weapon using the list position stored when
	/// that slot was filled.
	/// </summary>
	private void OnEquipedSlotClick(int pos, EquipSlot equipSlot)
	{
		equipTab.OnTabClick();
		if(equipSlot != null && equipSlot.ItemIndex >= 0 && equipSlot.Infor != null)
		{
			InListSelectedHandler(equipSlot.ItemIndex, (BaseWeaponInfor) equipSlot.Infor);
			
			listPanel.NotifyDataSetChange();
		}
	}
	
	/// <summary>
	/// The last flag passed to the detail panel is false only for the weapon at position 0.
	/// </summary>
	private void InListSelectedHandler(int position, BaseWeaponInfor weaponInfo)
	{
		if(listPanel != null)
			listPanel.selectedIndex = position;
		if(detailPanel != null)
			detailPanel.Show(position,
			                 weaponInfo,
			                 selectedList.Contains(weaponInfo.type),
			                 position != 0);
	}

	/// <summary>
	/// A locked weapon gets an UNLOCK dialog priced at costToUnlock with no next-level info, so
	/// each old bar is 0 and each new bar shows current stats. An unlocked weapon is compared with
	/// the upgrader's info for currentLevel + 1.
	/// </summary>
	private void OnUpgradeHander(int position, BaseWeaponInfor weaponInfor)
	{
		if(weaponInfor == null)
			return;
		
		string title = "UPGRADE";
		OpCoin cost = weaponInfor.Cost;
		
		BaseWeaponInfor upgradeInfor = null;
		// Bar fill is level / (maxLevel - 1); level 2 of maxLevel 5 gives 2 / 4 = 0.5. An unlocked
		// level-0 weapon shows 0.1 so the bar is not empty.
		float currentLevel = (float)weaponInfor.level/(float)(weaponInfor.maxLevel - 1);
		if(!weaponInfor.isUnlock)
		{
			title = "UNLOCK";
			cost = weaponInfor.costToUnlock;
		}
		else
		{
			var upgrader = playerEquipmentsManager.GetWeaponUpgrader(weaponInfor.type);
			if(upgrader != null)
			{
				upgradeInfor = 
					upgrader.GetInfor(upgrader.currentLevel + 1);
			}
			if(weaponInfor.level == 0)
				currentLevel = 0.1f;
		}
		// Bars are ratios: damage / maxWeaponDamage, ammoInClip / maxWeaponBackpackAmmo, and
		// minWeaponFireRate / fireRate, so a smaller fireRate fills more (min 0.1, fireRate 0.2
		// gives 0.5). A fireRate of 0 gives 0 instead of dividing. A cost of zero or less shows as
		// an empty string.
		UpgradeDialogBuilder builder = new UpgradeDialogBuilder()
			.SetDialogTitle(title)
				.SetWeaponTitle(weaponInfor.title)
				.SetWeaponIcon(weaponInfor.isUnlock?
				               weaponInfor.displaySprites.equipSprite:
				               weaponInfor.displaySprites.equipSpriteLocked)
				.SetWeaponLevel(currentLevel)
				.SetPowerTitle1("Damage")
				.SetOldPowerLevel1(upgradeInfor == null? 
				             0:weaponInfor.damage/GameConfig.Instance.maxWeaponDamage)
				.SetNewPowerLevel1(upgradeInfor == null? 
				             weaponInfor.damage/GameConfig.Instance.maxWeaponDamage:
				              upgradeInfor.damage/GameConfig.Instance.maxWeaponDamage)
				.SetPowerTitle2("Clip Size")
				.SetOldPowerLevel2(upgradeInfor == null?
				             0:(float)weaponInfor.ammoInClip/(float)GameConfig.Instance.maxWeaponBackpackAmmo)
				.SetNewPowerLevel2(upgradeInfor == null?
				             (float)weaponInfor.ammoInClip/(float)GameConfig.Instance.maxWeaponBackpackAmmo:
				             (float)upgradeInfor.ammoInClip/(float)GameConfig.Instance.maxWeaponBackpackAmmo)
				.SetPowerTitle3("Fire Rate")
				.SetOldPowerLevel3(upgradeInfor == null? 
				             0:
				             (weaponInfor.fireRate == 0? 
				              0:
				              GameConfig.Instance.minWeaponFireRate/weaponInfor.fireRate))
				.SetNewPowerLevel3(upgradeInfor == null? 
				             weaponInfor.fireRate == 0? 
				              0:
				              GameConfig.Instance.minWeaponFireRate/weaponInfor.fireRate:
				              (upgradeInfor.fireRate == 0? 
				              0:
				              GameConfig.Instance.minWeaponFireRate/upgradeInfor.fireRate))
				.SetCostInGold((cost.gold<=0)? 
				               string.Empty : 
				               cost.gold.ToString("N0"))
				.SetCostInRuby((cost.ruby<=0)? 
				               string.Empty : 
				               cost.ruby.ToString("N0"))
				.SetOnPositiveButtonClick(()=>
				                          {
												UpgradeWeapon(position, weaponInfor);
				});
		
		// Deltas appear only for unlocked weapons with next-level info and only on bars that
		// changed.
		if(weaponInfor.isUnlock)
		{
			if(upgradeInfor != null)
			{
				if(builder.NewPowerLevel1 - builder.OldPowerLevel1 != 0)
					builder.SetDeltaPowerLevel1("+"+(upgradeInfor.damage - weaponInfor.damage).ToString("N2"));
				if(builder.NewPowerLevel2 - builder.OldPowerLevel2 != 0)
					builder.SetDeltaPowerLevel2("+"+(upgradeInfor.ammoInClip - weaponInfor.ammoInClip).ToString("N2"));
				if(builder.NewPowerLevel3 - builder.OldPowerLevel3 != 0)
					builder.SetDeltaPowerLevel3("-"+(weaponInfor.fireRate - upgradeInfor.fireRate).ToString("N2"));
			}
		}
		
		builder.Show();
	}
	
	/// <summary>
	/// Unlocks a locked weapon and upgrades an unlocked one. On success it hides the dialog, swaps
	/// the list entry and refreshes both panels; any other status offers to open the bank.
	/// </summary>
	private void UpgradeWeapon(int position, BaseWeaponInfor weaponInfor)
	{
		if(weaponInfor == null)
			return;

		if(!weaponInfor.isUnlock)
		{
			equipmentsStore.UnlockWeapon(weaponInfor, (response, unlockedWeapon)=>{
				
				if(response.status == STATUS.SUCCESS)
				{
					UpgradeDialog.Hide();
					if(unlockedWeapon != null)
					{
						inforList[position] = unlockedWeapon;
						listPanel.WeaponList = inforList;
						listPanel.Show(position);
						if(detailPanel != null)
						{
							detailPanel.Show(position,
							                 unlockedWeapon,
							                 selectedList.Contains(unlockedWeapon.type),
							                 position != 0);
						}
						detailPanel.UpgradeTime();
						// A freshly unlocked weapon is equipped at once if a slot is free.
						OnEquipHandler(position, unlockedWeapon);

						// These values come from the weapon as it was before the unlock.
						Parameter[] parameters = new Parameter[]{
										new Parameter("title", weaponInfor.title),
										new Parameter("level", (long)weaponInfor.level),
										new Parameter("action", "unlock"),
										new Parameter("price",
										              string.Format("{0} golds and {1} ruby",
										              weaponInfor.costToUnlock.gold, weaponInfor.costToUnlock.ruby))
							};
						OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UNLOCK_WEAPON, unlockedWeapon.title), parameters);

						SingletonBehaviour<SoundManager>.Instance.PlaySoundBuySuccess();
					}
				}
				else
				{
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
			equipmentsStore.UpgradeWeapon(weaponInfor, (response, upgradedWeapon)=>
	      	{
	            if(response.status == STATUS.SUCCESS)
	            {
	                UpgradeDialog.Hide();

	                if(upgradedWeapon != null)
					{
	                	inforList[position] = upgradedWeapon;
	                	listPanel.WeaponList = inforList;
	                	listPanel.Show(position);
						
						if(detailPanel != null)
						{
							detailPanel.Show(position,
							                 upgradedWeapon,
							                 selectedList.Contains(upgradedWeapon.type),
							                 position != 0);
						}

						// Only the first filled slot whose weapon title matches is refreshed. Its
						// bar shows 0.1 at level 1, else (level - 1) / (maxLevel - 1), so level 3
						// of maxLevel 5 gives 0.5.
						foreach(var item in equipSlots)
						{
							if(!item.IsEmpty && item.Infor.title.Equals(upgradedWeapon.title))
							{
								item.Active(position,
											upgradedWeapon,
											upgradedWeapon.displaySprites.equipSprite,
									   		((upgradedWeapon.level == 1)? 0.1f: (float)(upgradedWeapon.level - 1)/(float)(upgradedWeapon.maxLevel - 1)));
								break;
							}
						}
						
						detailPanel.UpgradeTime();
						Parameter[] parameters = new Parameter[]{
										new Parameter("title", weaponInfor.title),
										new Parameter("level", (long)(weaponInfor.level + 1)),
										new Parameter("action", "upgrade"),
										new Parameter("price", string.Format("{0} golds and {1} ruby", weaponInfor.Cost.gold, weaponInfor.Cost.ruby))
							};
						OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UPGRADE_WEAPON, upgradedWeapon.title), parameters);
					}

	                // The sound plays on any success, even when no upgraded weapon came back.
	                SingletonBehaviour<SoundManager>.Instance.PlaySoundUpgradeSuccess();
	            }
	            else
	            {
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
	/// Toggles equipping and ignores null or locked weapons. An equipped weapon is removed from
	/// every matching slot from index 1 on, and the weapon at position 0 can never be unequipped.
	/// An unequipped weapon goes into the first empty slot, and when no slot is empty a notice says
	/// all slots are full.
	/// </summary>
	private void OnEquipHandler(int position, BaseWeaponInfor weaponInfor)
	{
		if(weaponInfor == null)
			return;
		//can't active an un lock weapon
		if(!weaponInfor.isUnlock)
			return;
		if(selectedList.Contains(weaponInfor.type))
		{
			if(position == 0)
				return;

			for(int i=1; i<equipSlots.Length; i++)
			{
				var item = equipSlots[i];
				if(item.IsEmpty)
					continue;
				if(item.Infor == null)
					continue;
				if(((BaseWeaponInfor) item.Infor).type != weaponInfor.type)
					continue;
				
				selectedList.Remove(weaponInfor.type);
				item.Empty();

				PlayerPrefsManager.SetEquipedWeapon(selectedList);
				SingletonBehaviour<SoundManager>.Instance.PlaySoundEquipWeapon();

				OnWeaponEquipChange evt = new OnWeaponEquipChange (){
					weaponInfor = weaponInfor,
					isEquiped = false
				};
				EventManager.Instance.TriggerEvent(evt);
			}
		}
		else
		{
			for(int i=0; i<equipSlots.Length; i++)
			{
				var item = equipSlots[i];
				if(!item.IsEmpty)
					continue;

				selectedList.Add(weaponInfor.type);
				// Slot bar fill is 0.1 at level 1, else (level - 1) / (maxLevel - 1).
				item.Active(position,
				            weaponInfor,
				            weaponInfor.displaySprites.equipSprite,
				            ((weaponInfor.level == 1)? 0.1f: (float)(weaponInfor.level - 1)/(float)(weaponInfor.maxLevel - 1)));
				PlayerPrefsManager.SetEquipedWeapon(selectedList);
				SingletonBehaviour<SoundManager>.Instance.PlaySoundEquipWeapon();

				OnWeaponEquipChange evt = new OnWeaponEquipChange (){
					weaponInfor = weaponInfor,
					isEquiped = true
				};
				EventManager.Instance.TriggerEvent(evt);
				return;
			}
			
			new DialogBuilder()
				.SetTitle("NOTICE")
					.SetMessage("All weapon slots are full!\nUnequip one weapon for empty slot.")
					.Show();
		}

	}

    private void OnClickedPopupOK()
    {
        // The string passed to BankMenu identifies where the bank was opened from.
        BankMenu.Show("equip_menu_go_bank");
    }

    private void OnClickedPopupClose()
    {
        //do nothing.
    }

    #endregion
}
