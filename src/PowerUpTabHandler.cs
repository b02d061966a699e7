/*
 * Runs the power-up tab of the equipment screen, tying a list panel, a detail panel and a row of
 * equip slots to one shared list of equipped power-up types, selectedList. Start wires the panel
 * callbacks and unlocks slots whose in-app product is flagged as bought in player prefs or still
 * has a receipt. It then re-equips the saved types. OnEquipHandler toggles types in selectedList
 * and mirrors each change into the slots, player prefs, equip-change events and the health and
 * shield totals from UpdatePlayerAttribute. Unlocking an item goes through a dialog, then the
 * equipments store, then equips the item, and Build turns selectedList into the bonus attributes
 * given to PlayerEquipmentContainer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using Firebase.Analytics;

public class PowerUpTabHandler : MonoBehaviour
{
	[SerializeField]
	private EquipSlot[] equipSlots;

	[SerializeField]
	private ListShopPowerUpController listPanel;

	[SerializeField]
	private PowerUpShopDetail detailPanel;

	[SerializeField]
	private EquipTab equipTab;

	/// <summary>
	/// Power-up entries in list-panel order; the position values passed between the handlers index
	/// into this list.
	/// </summary>
	private List<BaseBonusAttributeInfor> inforList;

	/// <summary>
	/// Types currently equipped, saved through SetEquipedPowerUp on every equip or unequip; Build
	/// may append default types to it.
	/// </summary>
	private List<BONUS_ATTRIBUTE_TYPE> selectedList = new List<BONUS_ATTRIBUTE_TYPE>();

	private EquipmentsStore equipmentsStore;

	private PlayerEquipmentsManager playerEquipmentsManager;

	/// <summary>
	/// Recomputed from the default health by UpdatePlayerAttribute; playerShield is rebuilt the
	/// same way starting from 0.
	/// </summary>
	private float playerHealth = GameConfig.Instance.defaultHealth;

	private float playerShield;

	void Start()
	{
		equipmentsStore = Finder.Instance.equipmentsStore;
		playerEquipmentsManager = Finder.Instance.playerEquipmentsManager;

		if (playerEquipmentsManager != null)
		{
			inforList = playerEquipmentsManager.GetPowerUpInforList();
		}

		if (listPanel != null)
		{
			listPanel.selectedIndex = 0;
			listPanel.onItemSelected = InListSelectedHandler;
			listPanel.ItemList = inforList;
			listPanel.Show(0);
		}

		if (detailPanel != null)
		{
			detailPanel.onUpgradeButtonHandler = OnUpgradeHander;
		}

		if (equipSlots != null)
		{
			for (int i = 0; i < equipSlots.Length; i++)
			{
				// A per-iteration copy, because a C# for loop shares one i across iterations and
				// each click closure must capture its own slot index.
				int pos = i;
				if (!equipSlots[i].isLocked)
				{
					equipSlots[i].Empty();

					IAPButton iapButton = equipSlots[i].GetComponentInChildren<IAPButton>();
					if (iapButton != null)
					{
						// The product id is also the player-prefs key that OnCompletePurchaseItem
						// sets to true, so a bought slot stays open across sessions.
						if (PlayerPrefsManager.GetBool(iapButton.productId, false))
						{
							iapButton.enabled = false;
							if (equipSlots[i].GetComponentInChildren<Button>() != null)
							{
								equipSlots[i].GetComponentInChildren<Button>().onClick.RemoveAllListeners();
							}
							if (equipSlots[i].GetComponentInChildren<Text>() != null)
							{
								equipSlots[i].GetComponentInChildren<Text>().gameObject.SetActive(false);
							}
						}
					}
				}
				else
				{
					IAPButton iapButton = equipSlots[i].GetComponentInChildren<IAPButton>();
					if (iapButton != null)
					{
						if (PlayerPrefsManager.GetBool(iapButton.productId, false))
						{
							iapButton.enabled = false;
							equipSlots[i].isLocked = false;
							equipSlots[i].Empty();

							if (equipSlots[i].GetComponentInChildren<Button>() != null)
							{
								equipSlots[i].GetComponentInChildren<Button>().onClick.RemoveAllListeners();
							}
							if (equipSlots[i].GetComponentInChildren<Text>() != null)
							{
								equipSlots[i].GetComponentInChildren<Text>().gameObject.SetActive(false);
							}
						}
						else
						{
							// For a non-consumable product, an existing receipt is replayed as a
							// restore, which unlocks the slot without the thank-you dialog.
							if (!iapButton.consumePurchase)
							{
								Product product = CodelessIAPStoreListener.Instance.GetProduct(iapButton.productId);
								if (product != null && product.hasReceipt)
								{
									OnCompletePurchaseItem(product, true);
								}
							}

							// Purchase callbacks are attached only to slots that are still locked
							// at this point.
							iapButton.onPurchaseComplete.AddListener(OnCompletePurchaseItem);
							iapButton.onPurchaseFailed.AddListener(OnFailPurchaseItem);
						}
					}
				}

				equipSlots[pos].OnClick(() =>
				{
					OnEquipedSlotClick(pos, equipSlots[pos]);
				});
			}
		}

		// Each saved type is matched to inforList by type and passed to OnEquipHandler; types not
		// found are skipped. A type saved twice would be toggled back off on its second pass,
		// since OnEquipHandler unequips a type that is already selected.
		List<BONUS_ATTRIBUTE_TYPE> currentlyEquipedList = PlayerPrefsManager.GetEquipedPowerUp();
		if (currentlyEquipedList != null && currentlyEquipedList.Count > 0)
		{
			foreach (BONUS_ATTRIBUTE_TYPE equipedItem in currentlyEquipedList)
			{
				for (int i = 0; i < inforList.Count; i++)
				{
					BaseBonusAttributeInfor baseBonusAttributeInfor = inforList[i];
					if (equipedItem == baseBonusAttributeInfor.type)
					{
						OnEquipHandler(i, baseBonusAttributeInfor);
						break;
					}
				}
			}
		}

		// The detail panel opens on the first list entry, matching the selectedIndex of 0 set
		// above.
		InListSelectedHandler(0, inforList[0]);
	}

	/// <summary>
	/// Ensures the built set has a barrier and a night-light power-up. If no selected item has
	/// either unique type, the default type is appended to selectedList itself. For example, a
	/// selection holding only one NONE-type item becomes that item plus BARRIER_DEFAULT and
	/// FLASH_LIGHT.
	/// </summary>
	public void Build()
	{
		bool hasBarrier = false;
		bool hasNightLight = false;
		foreach (BaseBonusAttributeInfor bonus in inforList)
		{
			if (!selectedList.Contains(bonus.type))
			{
				continue;
			}

			if (bonus.uniqueType == POWER_UP_UNIQUE.BARRIER)
			{
				hasBarrier = true;
			}
			if (bonus.uniqueType == POWER_UP_UNIQUE.NIGHT_LIGHT)
			{
				hasNightLight = true;
			}
		}
		if (!hasBarrier)
		{
			selectedList.Add(BONUS_ATTRIBUTE_TYPE.BARRIER_DEFAULT);
		}
		if (!hasNightLight)
		{
			selectedList.Add(BONUS_ATTRIBUTE_TYPE.FLASH_LIGHT);
		}

		BaseBonusAttributeInfor[] bonusAttributes = playerEquipmentsManager.BuildBonusAttributes(selectedList);
		SingletonBehaviour<PlayerEquipmentContainer>.Instance.bonusAttributeInfors = bonusAttributes;
	}

	void OnEquipedSlotClick(int pos, EquipSlot equipSlot)
	{
		// The equip tab is activated before any other check, so even a null or empty slot still
		// switches tabs.
		equipTab.OnTabClick();

		if (equipSlot == null)
		{
			return;
		}

		// A locked slot with a purchase button only sends an analytics event with gold, ruby,
		// equipped weapons, power-ups and the current stage and level.
		if (equipSlot.isLocked)
		{
			if (equipSlot.GetComponentInChildren<IAPButton>() != null)
			{
				IAPButton iapButton = equipSlot.GetComponentInChildren<IAPButton>();

				string weaponsString = "";
				List<WEAPON_TYPE> weaponTypeList = PlayerPrefsManager.GetEquipedWeapon();
				foreach (WEAPON_TYPE weaponType in weaponTypeList)
				{
					// Builds a comma-joined list with a trailing comma, e.g. two weapons give
					// "A,B,".
					weaponsString += weaponType + ",";
				}

				string bonusString = "";
				foreach (BONUS_ATTRIBUTE_TYPE bonusType in selectedList)
				{
					bonusString += bonusType + ",";
				}
				Debug.Log("weapon_equiped=" + weaponsString);
				Debug.Log("power_up_items=" + bonusString);

				Parameter[] parameters = new Parameter[]{
					new Parameter("gold", (long)MoneySystem.Instance.GetCurrentGolds()),
					new Parameter("ruby", (long)MoneySystem.Instance.GetCurrentRubys()),
					new Parameter("weapon_equiped", weaponsString),
					new Parameter("power_up_items", bonusString),
					new Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel()))
				};

				SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_EQUIP_SLOT_IAP_CLICK, iapButton.productId), parameters);
			}
		}

		else
		{
			// A negative ItemIndex or missing Infor means the slot holds no item, so there is
			// nothing to select.
			if (equipSlot.ItemIndex < 0 || equipSlot.Infor == null)
			{
				return;
			}
			InListSelectedHandler(equipSlot.ItemIndex, (BaseBonusAttributeInfor) equipSlot.Infor);
			// Refreshes the list so its highlight follows the selectedIndex set in
			// InListSelectedHandler.
			listPanel.NotifyDataSetChange();
		}
	}

	void InListSelectedHandler(int position, BaseBonusAttributeInfor itemInfor)
	{
		if (listPanel != null)
		{
			listPanel.selectedIndex = position;
		}
		if (detailPanel != null)
		{
			detailPanel.Show(position, itemInfor);
		}
	}

	/// <summary>
	/// Opens the unlock dialog for an item; every old level bar is 0 and each new bar shows the
	/// item's bonus as a fraction of its config maximum. The positive button runs UpgradePowerUp.
	/// </summary>
	void OnUpgradeHander(int position, BaseBonusAttributeInfor itemInfor)
	{
		if (itemInfor == null)
		{
			return;
		}

		string dialogTitle = "UNLOCK";
		OpCoin price = itemInfor.costToUnlock;
		// For example, level 2 with maxLevel 5 gives 2 / 4 = 0.5.
		float defaultLevel = (float)itemInfor.level / (float)(itemInfor.maxLevel - 1);

		// The reload bar divides the config maximum by the item's percent, the reverse of the
		// health and shield ratios, so a smaller percent gives a larger value.
		UpgradeDialogBuilder builder = new UpgradeDialogBuilder()
			.SetDialogTitle(dialogTitle)
			.SetWeaponTitle(itemInfor.title)
			.SetWeaponIcon(itemInfor.isUnlock ? itemInfor.displaySprites.equipSprite : itemInfor.displaySprites.equipSpriteLocked)
			.SetWeaponLevel(defaultLevel)
			.SetPowerTitle1("Health")
			.SetOldPowerLevel1(0f)
			.SetNewPowerLevel1(itemInfor.bonusHealth > 0 ? itemInfor.bonusHealth / GameConfig.Instance.maxPowerUpHealth : 0)
			.SetPowerTitle2("Shield")
			.SetOldPowerLevel2(0f)
			.SetNewPowerLevel2(itemInfor.bonusShield > 0 ? itemInfor.bonusShield / GameConfig.Instance.maxPowerUpShield : 0)
			.SetPowerTitle3("Reload Rate")
			.SetOldPowerLevel3(0f)
			.SetNewPowerLevel3(itemInfor.decreasingReloadingPercent > 0 ? GameConfig.Instance.maxPowerUpReloadRate / itemInfor.decreasingReloadingPercent : 0)
			.SetCostInGold(price.gold <= 0 ? string.Empty : price.gold.ToString("N0"))
			.SetCostInRuby(price.ruby <= 0 ? string.Empty : price.ruby.ToString("N0"))
			.SetOnPositiveButtonClick(() =>
			{
				UpgradePowerUp(position, itemInfor);
			});

		builder.Show();
	}

	/// <summary>
	/// Acts only on locked items, which are unlocked through the equipments store; for an item that
	/// is already unlocked it does nothing. On any non-success status it offers the bank through a
	/// not-enough-gems dialog.
	/// </summary>
	void UpgradePowerUp(int position, BaseBonusAttributeInfor itemInfor)
	{
		if (itemInfor == null)
		{
			return;
		}

		if (!itemInfor.isUnlock)
		{
			equipmentsStore.UnlockBonusAttribute(itemInfor, (Response response, BaseBonusAttributeInfor unlockedItem) =>
			{
				if (response.status == OperationStatus.SUCCESS)
				{
					UpgradeDialog.Hide();

					if (unlockedItem != null)
					{
						// The list entry is replaced so that later passes over inforList, in
						// UpdatePlayerAttribute and Build, see the unlocked copy.
						inforList[position] = unlockedItem;
						listPanel.ItemList = inforList;
						listPanel.Show(position);

						if (detailPanel != null)
						{
							detailPanel.Show(position, unlockedItem);
						}
						detailPanel.UpgradeTime();

						// A newly unlocked item is equipped at once, subject to the slot limits in
						// OnEquipHandler.
						OnEquipHandler(position, unlockedItem);
						UpdatePlayerAttribute();

						// These values are read from the item as it was before unlocking, while
						// the event name uses the unlocked copy's title.
						Parameter[] parameter = new Parameter[]{
							new Parameter("title", itemInfor.title),
							new Parameter("level", (long)itemInfor.level),
							new Parameter("action", "unlock"),
							new Parameter("price", string.Format("{0} golds and {1} ruby", itemInfor.costToUnlock.gold, itemInfor.costToUnlock.ruby))
						};
						SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UNLOCK_POWERUP, unlockedItem.title), parameter);

						SingletonBehaviour<SoundManager>.Instance.PlaySoundBuySuccess();
					}
				}
				else
				{
					new DialogBuilder()
						.SetTitle("NOTICE")
						.SetMessage("You don't have enough gems!\nGo and buy some gems now?")
						.SetOnPositiveButtonClick(OnClickedPopupOK)
						.SetOnNegativeButtonClick(OnClickedPopupClose).Show();
				}
			});
		}
	}

	/// <summary>
	/// Toggles an unlocked item in or out of the equipped set; null or locked items are ignored. A
	/// selected type is removed from every slot showing it, and an unselected type goes into the
	/// first empty slot.
	/// </summary>
	void OnEquipHandler(int position, BaseBonusAttributeInfor itemInfor)
	{
		if (itemInfor == null)
		{
			return;
		}
		if (!itemInfor.isUnlock)
		{
			return;
		}

		// Unequip branch: each matching slot is emptied and an isEquiped=false event is raised,
		// then totals are recomputed once.
		if (selectedList.Contains(itemInfor.type))
		{
			for (int i = 0; i < equipSlots.Length; i++)
			{
				EquipSlot equipSlot = equipSlots[i];
				if (equipSlot.IsEmpty || equipSlot.Infor == null)
				{
					continue;
				}

				if (((BaseBonusAttributeInfor) equipSlot.Infor).type != itemInfor.type)
				{
					continue;
				}

				selectedList.Remove(itemInfor.type);
				equipSlot.Empty();

				PlayerPrefsManager.SetEquipedPowerUp(selectedList);

				SingletonBehaviour<SoundManager>.Instance.PlaySoundEquipWeapon();

				OnPowerUpEquipChange onPowerUpEquipChange = new OnPowerUpEquipChange
				{
					itemInfor = itemInfor,
					isEquiped = false
				};
				EventManager.Instance.TriggerEvent(onPowerUpEquipChange);
			}
			UpdatePlayerAttribute();
			return;
		}

		// Only one item per unique type may be equipped. This call reaches the other item while it
		// is still selected, so it runs the unequip branch and frees that slot before the
		// empty-slot check below.
		if (itemInfor.uniqueType != POWER_UP_UNIQUE.NONE)
		{
			foreach (BaseBonusAttributeInfor otherBonus in inforList)
			{
				if (selectedList.Contains(otherBonus.type) && itemInfor.uniqueType == otherBonus.uniqueType && itemInfor.type != otherBonus.type)
				{
					OnEquipHandler(position, otherBonus);
				}
			}
		}

		bool emptySlot = false;
		bool hasLockedSlot = false;
		foreach (EquipSlot currentES in equipSlots)
		{
			if (!currentES.isLocked && currentES.IsEmpty)
			{
				emptySlot = true;
			}
			if (currentES.isLocked)
			{
				hasLockedSlot = true;
			}
		}
		// The notice suggests buying a slot only when at least one locked slot exists.
		if (!emptySlot)
		{
			string notice = (hasLockedSlot ? "All Power Up slots are full!\nBuy a new slot!" : "All Power Up slots are full!");
			new DialogBuilder()
				.SetTitle("NOTICE")
				.SetMessage(notice)
				.Show();
			return;
		}

		foreach (EquipSlot equipSlot in equipSlots)
		{
			if (!equipSlot.IsEmpty)
			{
				continue;
			}

			selectedList.Add(itemInfor.type);
			// The fill is (level − 1) / (maxLevel − 1) except at level 1, which shows 0.1 so the
			// bar is not blank. For example, level 3 of 5 gives 2 / 4 = 0.5.
			equipSlot.Active(position, itemInfor, itemInfor.displaySprites.equipSprite,
				(itemInfor.level == 1 ? 0.1f : ((float)itemInfor.level - 1) / ((float)itemInfor.maxLevel - 1)));

			PlayerPrefsManager.SetEquipedPowerUp(selectedList);

			SingletonBehaviour<SoundManager>.Instance.PlaySoundEquipWeapon();

			OnPowerUpEquipChange onPowerUpEquipChange = new OnPowerUpEquipChange
			{
				itemInfor = itemInfor,
				isEquiped = true
			};
			EventManager.Instance.TriggerEvent(onPowerUpEquipChange);

			UpdatePlayerAttribute();
			return;
		}

		// Reached only when no slot reports IsEmpty.
		new DialogBuilder()
			.SetTitle("NOTICE")
			.SetMessage("All weapon slots are full!\nUnequip one weapon for empty slot.")
			.Show();
	}

	void OnClickedPopupOK()
	{
		BankMenu.Show("equip_menu_go_bank");
	}

	/// <summary>
	/// Bound as the negative action of the not-enough-gems dialog and takes no action.
	/// </summary>
	void OnClickedPopupClose()
	{
	}

	/// <summary>
	/// Sums bonuses of selected items on top of the default health, with shield starting at 0. For
	/// example, a default of 100 with two selected items giving +20 and +30 health yields 150. Only
	/// types present in inforList contribute.
	/// </summary>
	void UpdatePlayerAttribute()
	{
		playerHealth = GameConfig.Instance.defaultHealth;
		playerShield = 0;
		foreach (BaseBonusAttributeInfor bonus in inforList)
		{
			if (bonus == null || !selectedList.Contains(bonus.type))
			{
				continue;
			}
			playerHealth += bonus.bonusHealth;
			playerShield += bonus.bonusShield;
		}

		OnEquipPlayerAttribute onEquipPlayerAttribute = new OnEquipPlayerAttribute
		{
			health = playerHealth,
			shield = playerShield
		};
		EventManager.Instance.TriggerEvent(onEquipPlayerAttribute);
	}

	/// <summary>
	/// Matches the single-argument onPurchaseComplete callback and treats the purchase as new
	/// rather than restored.
	/// </summary>
	void OnCompletePurchaseItem(Product product)
	{
		OnCompletePurchaseItem(product, false);
	}

	void OnCompletePurchaseItem(Product product, bool isRestore)
	{
		if (product == null)
		{
			return;
		}

		// Saving the flag under the product id lets Start open this slot directly next time.
		PlayerPrefsManager.SetBool(product.definition.id, true);

		// Only the first slot whose button sells this product is unlocked.
		for (int i = 0; i < equipSlots.Length; i++)
		{
			int pos = i;

			EquipSlot equipSlot = equipSlots[i];
			IAPButton iapButton = equipSlot.GetComponentInChildren<IAPButton>();
			if (iapButton == null || !product.definition.id.Equals(iapButton.productId))
			{
				continue;
			}

			iapButton.enabled = false;
			equipSlot.isLocked = false;
			equipSlot.Empty();

			if (equipSlot.GetComponentInChildren<Button>() != null)
			{
				equipSlot.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
			}
			if (equipSlot.GetComponentInChildren<Text>() != null)
			{
				equipSlot.GetComponentInChildren<Text>().gameObject.SetActive(false);
			}

			// The slot click is bound again after the child Button's listeners are removed above.
			equipSlots[pos].OnClick(() =>
			{
				OnEquipedSlotClick(pos, equipSlots[pos]);
			});
			break;
		}

		// Analytics errors are swallowed so that the dialog and topic subscription below still
		// run.
		try
		{
			SingletonDontDestroyMono<OneTracker>.Instance.SetUserProperty("purchased", "true");

			Parameter[] paramPurchase = new Parameter[]{
				new Parameter("isRestore", TextUtil.ToString(isRestore)),
				new Parameter("transactionID", TextUtil.ToString(product.transactionID)),
				new Parameter("availableToPurchase", TextUtil.ToString(product.availableToPurchase)),
				new Parameter("definition.id", product.definition.id),
				new Parameter("definition.storeSpecificId", TextUtil.ToString(product.definition.storeSpecificId)),
				new Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)),
				new Parameter("metadata.isoCurrencyCode", TextUtil.ToString(product.metadata.isoCurrencyCode)),
				new Parameter("metadata.localizedPrice", TextUtil.ToString(product.metadata.localizedPrice)),
				new Parameter("metadata.localizedTitle", TextUtil.ToString(product.metadata.localizedTitle)),
				new Parameter("metadata.localizedPriceString", TextUtil.ToString(product.metadata.localizedPriceString)),
				new Parameter("metadata.localizedDescription", TextUtil.ToString(product.metadata.localizedDescription)),
				new Parameter("receipt", TextUtil.ToString(product.receipt)),
				new Parameter("unlock_slot", TextUtil.ToString(product.definition.id))
			};
			SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_EQUIP_SLOT_IAP_SUCCESS, product.definition.id), paramPurchase);
		}
		catch (Exception)
		{
		}

		// Restored purchases, from Start's receipt check, skip the thank-you dialog.
		if (!isRestore)
		{
			new DialogBuilder()
				.SetTitle("SUCCESS")
				.SetMessage("Thank you very much for your purchase!")
				.Show();
		}

		CloudMessageReceiver.SubscribeTopic("zs-purchased");
	}

	/// <summary>
	/// Logs the failure with product details and the reason. A user cancel ends silently, while any
	/// other reason shows a notice that points to Restore Purchases.
	/// </summary>
	void OnFailPurchaseItem(Product product, PurchaseFailureReason reason)
	{
		try
		{
			Parameter[] paramPurchase = new Parameter[]{
				new Parameter("transactionID", TextUtil.ToString(product.transactionID)),
				new Parameter("availableToPurchase", TextUtil.ToString(product.availableToPurchase)),
				new Parameter("definition.id", product.definition.id),
				new Parameter("definition.storeSpecificId", TextUtil.ToString(product.definition.storeSpecificId)),
				new Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)),
				new Parameter("metadata.isoCurrencyCode", TextUtil.ToString(product.metadata.isoCurrencyCode)),
				new Parameter("metadata.localizedPrice", TextUtil.ToString(product.metadata.localizedPrice)),
				new Parameter("metadata.localizedTitle", TextUtil.ToString(product.metadata.localizedTitle)),
				new Parameter("metadata.localizedPriceString", TextUtil.ToString(product.metadata.localizedPriceString)),
				new Parameter("metadata.localizedDescription", TextUtil.ToString(product.metadata.localizedDescription)),
				new Parameter("receipt", TextUtil.ToString(product.receipt)),
				new Parameter("reason", TextUtil.ToString(reason)),
			};
			SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_EQUIP_SLOT_IAP_FAIL, product.definition.id), paramPurchase);
		}
		catch (Exception)
		{
		}

		if (reason == PurchaseFailureReason.UserCancelled)
		{
			return;
		}

		new DialogBuilder()
			.SetTitle("NOTICE")
			.SetMessage("Oops! Something went wrong!\nPlease try again later!\n\nIf you've already purchased this item, please go to Setting menu and Restore Purchases!")
			.Show();
	}
}
