/*
 * Runs one menu that serves both as the shop and as the loadout screen shown before a level. It
 * links the weapon, item and power-up list panels and detail panels to three arrays of equip
 * slots, restores the saved weapon loadout, and fills slots with unlocked entries. ShowShop and
 * ShowEquip open the menu and switch its mode through isShop. Start pulls data from
 * PlayerEquipmentsManager and registers the click and in-app purchase callbacks. Unlock and
 * upgrade requests go through EquipmentsStore callbacks, which replace the list entry at the same
 * index and refresh the panels and slots. OnStartGame builds the loadout into
 * PlayerEquipmentContainer and loads gameplay only when a stage and level were supplied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// One component holds both modes. ShowShopMenu and ShowEquipMenu change only the title, the
/// visibility of the start button and the level notice, and isShop. The slot state, the lists and
/// the purchase hooks are shared by both modes.
/// </summary>
public class EquipMenu : Menu<EquipMenu>
{
    /// <summary>
    /// Shows the mode title. Start assigns its back, ruby and gold button actions without a null
    /// test, so this field must be assigned.
    /// </summary>
    [SerializeField]
    private TopBarMenu topBarMenu;

    [SerializeField]
    private GameObject bottomBarMenu;
    
    /// <summary>
    /// The mode methods toggle this button's parent object, not the button itself. Start adds
    /// OnStartGame to its click event.
    /// </summary>
    public Button buttonStartGame;

    /// <summary>
    /// The slot click handlers index this array directly: 0 for weapons, 1 for items and 2 for
    /// power-ups. It therefore needs at least three entries.
    /// </summary>
    [SerializeField]
    private EquipTab[] equipTabs;
    
    /// <summary>
    /// The number of slots caps how many weapons can be equipped at once. Slot 0 holds the primary
    /// weapon, which OnEquipWeaponHandler refuses to unequip.
    /// </summary>
    [SerializeField]
    private EquipSlot[] weaponSlots;
    
    /// <summary>
    /// A slot may start locked. Its child IAPButton names the product that unlocks it. Only slots
    /// that are both unlocked and empty receive power-ups.
    /// </summary>
    [SerializeField]
    private EquipSlot[] powerUpSlots;

    /// <summary>
    /// Holds unlocked items. EquipItemHandler places each item in the first empty slot, in list
    /// order.
    /// </summary>
    [SerializeField]
    private EquipSlot[] explosionSlots;

    public ListShopWeaponController weaponListPanel;
    public WeaponShopDetail weaponDetailPanel;

    [SerializeField]
    private ListShopItemController itemListPanel;

    [SerializeField]
    private ItemShopDetail itemDetailPanel;

    [SerializeField]
    private ListShopPowerUpController powerUpListPanel;

    [SerializeField]
    private PowerUpShopDetail powerUpDetailPanel;

    /// <summary>
    /// Start replaces this list with the manager's list. Unlock and upgrade callbacks swap entries
    /// at the same index, so list positions stay in step with each slot's ItemIndex.
    /// </summary>
    [SerializeField]
    private List<BaseWeaponInfor> weaponInforList = null;

    [SerializeField]
    private List<BaseItemInfor> itemInforList = null;

    /// <summary>
    /// Start fills this list with only the non-null entries that have displaySprites. Those entries
    /// are the ones the power-up list panel shows.
    /// </summary>
    [SerializeField]
    private List<BaseBonusAttributeInfor> powerUpInforList = null;

    /// <summary>
    /// Start fills this map with every unlocked power-up, keyed by type. It feeds the health and
    /// shield totals, the saved bonus attributes and BuildBonusAttributes. Adding a second unlocked
    /// entry with the same type would throw.
    /// </summary>
    [SerializeField]
    private Dictionary<BONUS_ATTRIBUTE_TYPE, BaseBonusAttributeInfor> equipedPowerUpInforList = null;
    
    [SerializeField]
    private GameObject levelNoti;

    [SerializeField]
    private FirstTimePurchasePanel firstTimePurchasePanel;

    [SerializeField]
    private TextMeshProUGUI playerHealthLevel;

    [SerializeField]
    private TextMeshProUGUI playerShieldLevel;

    /// <summary>
    /// Holds the types currently in weapon slots, in the order they were equipped. It is written to
    /// PlayerPrefs on every equip change and passed to BuildWeapons when the game starts.
    /// </summary>
    private List<WEAPON_TYPE> selectedWeaponList = new List<WEAPON_TYPE>();
    /// <summary>
    /// Collects the weapon types unlocked when Start runs, plus any weapon unlocked later through
    /// UpgradeWeapon.
    /// </summary>
    private List<WEAPON_TYPE> weaponOriginalList = new List<WEAPON_TYPE>();
    /// <summary>
    /// Loaded from PlayerPrefs at the end of Start. It is passed to BuildAttributes and also logged
    /// when a locked power-up slot is clicked.
    /// </summary>
    private List<ATTRIBUTE_TYPE> attributeList = new List<ATTRIBUTE_TYPE>();
    private List<BONUS_ATTRIBUTE_TYPE> bonusAttributeList = new List<BONUS_ATTRIBUTE_TYPE>();
    
    private EquipmentsStore equipmentsStore = null;
    private PlayerEquipmentsManager playerEquipmentsManager = null;

    /// <summary>
    /// A value of -1 means no stage or level was given. OnStartGame loads gameplay only when both
    /// values are zero or more. The level notice appears only when level is above zero.
    /// </summary>
    private int stage = -1;
    private int level = -1;

    private int targetSceneIndex = 1;
    /// <summary>
    /// Holds the displayed totals. EquipPlayerPowerUp resets them to the defaults and adds each
    /// equipped power-up's bonuses.
    /// </summary>
    private float playerHealth = GameConfig.Instance.defaultHealth;
    private float playerShield = 0f;
    
    /// <summary>
    /// Set to true by ShowShopMenu and to false by ShowEquipMenu.
    /// </summary>
    [HideInInspector]
    public bool isShop = false;

    /// <summary>
    /// Opens the menu, then puts Instance into shop mode and logs the shop-open analytics event.
    /// </summary>
    public static void ShowShop()
    {
        EquipMenu.Open();
        EquipMenu.Instance.ShowShopMenu();
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_SHOP);
    }
    
    /// <summary>
    /// Leaves stage and level as they are. On a fresh instance they stay -1, so the start button
    /// builds the loadout but loads no scene.
    /// </summary>
    public static void ShowEquip()
    {
        EquipMenu.Open();
        EquipMenu.Instance.ShowEquipMenu();
         OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_EQUIP_FROM_MENU);
    }

    /// <summary>
    /// Stores stage and level before ShowEquipMenu runs, because that method reads level to fill
    /// the "LEVEL n" notice.
    /// </summary>
    public static void ShowEquip(int stage, int level)
    {
        EquipMenu.Open();
        EquipMenu.Instance.stage = stage;
        EquipMenu.Instance.level = level;
        EquipMenu.Instance.ShowEquipMenu();
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_EQUIP_FROM_STAGE);
    }

    /// <summary>
    /// Hides the start button's container and the level notice. The equip button on the weapon
    /// detail panel stays visible in this mode too.
    /// </summary>
    private void ShowShopMenu()
    {
        if (topBarMenu != null)
        {
            topBarMenu.SetTitle("SHOP");
        }

        if (bottomBarMenu != null)
        {
            bottomBarMenu.SetActive(true);
        }

        if (weaponDetailPanel != null)
        {
            weaponDetailPanel.ShowButtonEquip(true);
        }

        if (EquipMenu.Instance.buttonStartGame != null)
        {
            EquipMenu.Instance.buttonStartGame.transform.parent.gameObject.SetActive(false);
        }

        if (levelNoti != null)
        {
            levelNoti.SetActive(false);
        }

        this.isShop = true;
    }

    /// <summary>
    /// Mirrors ShowShopMenu but shows the start button's container and, when a level is known, the
    /// level notice.
    /// </summary>
    private void ShowEquipMenu()
    {        
        if (topBarMenu != null)
        {
            topBarMenu.SetTitle("EQUIP");
        }

        if (bottomBarMenu != null)
        {
            bottomBarMenu.SetActive(true);
        }

        if (weaponDetailPanel != null)
        {
            weaponDetailPanel.ShowButtonEquip(true);
        }

        if (EquipMenu.Instance.buttonStartGame != null)
        {
            EquipMenu.Instance.buttonStartGame.transform.parent.gameObject.SetActive(true);
        }

        // Hiding the notice first means a label left over from an earlier visit does not stay on
        // screen when level is not above zero.
        levelNoti.SetActive(false);
        if (levelNoti != null && level > 0)
        {
            levelNoti.SetActive(true);
            // For example, with level 3 the first TextMeshProUGUI under the notice reads "LEVEL
            // 3".
            levelNoti.GetComponentInChildren<TextMeshProUGUI>().text = string.Format("LEVEL {0}", this.level);
        }

        this.isShop = false;
    }

    public static void Hide()
    {
        EquipMenu.Close();
    }
    
    /// <summary>
    /// Runs every time the menu becomes visible, not only on the first open. Each time, it asks the
    /// first-time purchase panel to check again.
    /// </summary>
    public override void OnMenuBecameVisible()
    {
        base.OnMenuBecameVisible();
        firstTimePurchasePanel.Check();
    }

    /// <summary>
    /// The order of steps matters. The data lists are fetched first, the panels are bound to those
    /// lists, and the slots are emptied and wired. Then the saved or default weapons, the unlocked
    /// items and the unlocked power-ups fill the slots. After that the stat totals are computed and
    /// the first entry of each list is shown in its detail panel.
    /// </summary>
    void Start()
    {
        // Each lookup returns the first active instance found in the scene, or null. The code
        // below that does not test for null needs both objects to be present.
        equipmentsStore = FindObjectOfType<EquipmentsStore>();
        playerEquipmentsManager = FindObjectOfType<PlayerEquipmentsManager>();
        if (playerEquipmentsManager != null)
        {
            weaponInforList = playerEquipmentsManager.GetWeaponInforList();
            itemInforList = playerEquipmentsManager.GetItemInforList();
            // For example, take power-ups A (unlocked, with sprites), B (locked, with sprites) and
            // C (unlocked, no sprites). The list panel shows A and B, and the equipped map holds A
            // and C.
            var allPowerUpInfors = playerEquipmentsManager.GetBonusAttributeList();
            powerUpInforList = new List<BaseBonusAttributeInfor>();
            equipedPowerUpInforList = new Dictionary<BONUS_ATTRIBUTE_TYPE, BaseBonusAttributeInfor>();

            foreach (var powerUpInfor in allPowerUpInfors)
            {
                // A power-up without display sprites is left out of the list panel, but it can
                // still be equipped below.
                if(powerUpInfor != null && powerUpInfor.displaySprites != null) powerUpInforList.Add(powerUpInfor);
                
                // Only unlocked power-ups count as equipped at startup. Locked ones wait for
                // UpgradePowerUp.
                if(powerUpInfor == null || !powerUpInfor.isUnlock) continue;
                equipedPowerUpInforList.Add(powerUpInfor.type, powerUpInfor);
            }
        }

        if (buttonStartGame != null)
        {
            buttonStartGame.onClick.AddListener(OnStartGame);
        }

        // Each list panel starts on index 0 and receives its selection callback before its data is
        // assigned and shown.
        if(weaponListPanel != null)
        {
            weaponListPanel.selectedIndex = 0;
            weaponListPanel.onWeaponSelected = OnShopWeaponSelectedHandler;
            weaponListPanel.WeaponList = weaponInforList;
            weaponListPanel.Show(0);
        }

        if(weaponDetailPanel != null)
        {
            weaponDetailPanel.onEquipButtonHandler = OnEquipWeaponHandler;
            weaponDetailPanel.onUpgradeButtonHandler = OnUpgradeWeaponButtonHander;
        }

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

        if (powerUpListPanel != null)
        {
            powerUpListPanel.selectedIndex = 0;
            powerUpListPanel.onItemSelected = OnShopPowerUpSelectedHandler;
            powerUpListPanel.ItemList = powerUpInforList;
            powerUpListPanel.Show(0);
        }

        if (powerUpDetailPanel != null)
        {
            powerUpDetailPanel.onUpgradeButtonHandler = OnUpgradePowerUpButtonHandler;
        }

        // Every weapon slot starts empty, so the loadout code below decides what fills it.
        if (weaponSlots != null)
        {
            for(int i=0; i<weaponSlots.Length; i++) 
            {
                // The loop variable is copied for each pass. In a C# for loop the variable i is
                // shared by every closure, so without the copy every lambda would see the final
                // value of i.
                int pos = i;
                weaponSlots[pos].Empty();
                // The lambda reads weaponSlots[pos] when the click happens, not when it is
                // registered.
                weaponSlots[pos].OnClick(() => OnEquipWeaponButtonClick(pos, weaponSlots[pos]));                
            }
        }

        if(powerUpSlots != null)
        {
            // Power-up slots are handled in three ways: slots that are already unlocked, locked
            // slots whose product is recorded as bought in PlayerPrefs, and locked slots that are
            // still for sale.
            for(int i=0;i<powerUpSlots.Length;i++)
            {
                int pos = i;
                // For an unlocked slot, if its product is recorded as bought, the purchase button
                // is disabled, the first child Button loses its listeners and the first child Text
                // is hidden. These are the same steps OnCompletePurchaseItem takes.
                if(!powerUpSlots[i].isLocked)
                {
                    powerUpSlots[i].Empty();
                    var iapButton = powerUpSlots[i].GetComponentInChildren<IAPButton>();
                    if (iapButton != null && PlayerPrefsManager.GetBool(iapButton.productId))
                    {
                        iapButton.enabled = false;
                        if (powerUpSlots[i].GetComponentInChildren<Button>() != null)
                        {
                            powerUpSlots[i].GetComponentInChildren<Button>().onClick.RemoveAllListeners();
                        }

                        if (powerUpSlots[i].GetComponentInChildren<Text>() != null)
                        {
                            powerUpSlots[i].GetComponentInChildren<Text>().gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    var iapButton = powerUpSlots[i].GetComponentInChildren<IAPButton>();
                    if (iapButton != null)
                    {
                        // A purchase recorded in PlayerPrefs unlocks the slot here without going
                        // back to the store.
                        if (PlayerPrefsManager.GetBool(iapButton.productId))
                        {
                            iapButton.enabled = false;
                            powerUpSlots[i].isLocked = false;
                            powerUpSlots[i].Empty();
                            if (powerUpSlots[i].GetComponentInChildren<Button>() != null)
                            {
                                powerUpSlots[i].GetComponentInChildren<Button>().onClick.RemoveAllListeners();
                            }

                            if (powerUpSlots[i].GetComponentInChildren<Text>() != null)
                            {
                                powerUpSlots[i].GetComponentInChildren<Text>().gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            // A non-consumable product that already has a receipt is treated as
                            // restored. It goes through OnCompletePurchaseItem, which unlocks the
                            // slot and records the product id.
                            if (!iapButton.consumePurchase)
                            {
                                var product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(iapButton.productId);
                                if (product != null && product.hasReceipt)
                                {
                                    OnCompletePurchaseItem(product);
                                }
                            }
                            
                            // The listeners are added even after a restore above, so a later
                            // purchase event for this button is still handled.
                            iapButton.onPurchaseComplete.AddListener(OnCompletePurchaseItem);
                            iapButton.onPurchaseFailed.AddListener(OnFailPurchaseItem);
                        }
                    }
                }
                // Every power-up slot gets this click handler, locked or not. For a locked slot
                // the handler only logs the click.
                powerUpSlots[pos].OnClick(() => OnEquipPowerUpButtonClick(pos, powerUpSlots[pos]));                
            }
        }

        if(explosionSlots != null)
        {
            for(int i=0; i<explosionSlots.Length; i++) 
            {
                int pos = i;
                explosionSlots[pos].Empty();
                explosionSlots[pos].OnClick(() => OnEquipExplosionButtonClick(pos, explosionSlots[pos]));                
            }
        }

        topBarMenu.BtnLeftAction  = OnBackPressed;
        topBarMenu.BtnRubyAction = OnRubyButtonClick;
        topBarMenu.BtnGoldAction = OnGoldButtonClick;

        // Only unlocked weapons are recorded here. UpgradeWeapon later appends the types it
        // unlocks.
        foreach(var weaponInfor in weaponInforList)
        {
            if(weaponInfor.isUnlock) weaponOriginalList.Add(weaponInfor.type);
        }

        // If no loadout is saved, the first weapon is equipped and lands in slot 0 as the primary
        // weapon. This happens only if that weapon is unlocked, because the handler ignores locked
        // ones. The list must not be empty.
        var weapons = PlayerPrefsManager.GetEquipedWeapon();
        if (weapons == null || weapons.Count <= 0)
        {
            OnEquipWeaponHandler(0, weaponInforList[0]);
        }
        else
        {
            // The saved order decides which slot each weapon gets, so the first saved type becomes
            // slot 0. Each equip call also writes selectedWeaponList back to PlayerPrefs. Saved
            // types with no matching entry are skipped.
            foreach (var weapon in weapons)
            {
                for (int i = 0; i < weaponInforList.Count; i++)
                {
                    var weaponInfor = weaponInforList[i];
                    if (weapon != weaponInfor.type) continue;
                    this.OnEquipWeaponHandler(i, weaponInfor);
                    break;
                }
            }
        }


        // Every unlocked item takes the next empty explosion slot. Items beyond the number of
        // slots get no slot and show no message.
        for(int i=0;i<itemInforList.Count;i++)
        {
            var itemInfor = itemInforList[i];
            if (itemInfor.isUnlock) EquipItemHandler(i, itemInfor);
            
        }

        // Every unlocked power-up takes the next slot that is both empty and unlocked. Power-ups
        // beyond the available slots are skipped silently.
        for(int i=0;i<powerUpInforList.Count;i++)
        {
            var itemInfor = powerUpInforList[i];

            if (itemInfor.isUnlock) EquipPowerUpHandler(i, itemInfor);
            
        }

        // Must run after the equipped map is built in the earlier loop, because it saves and sums
        // that map.
        EquipPlayerPowerUp();

        // Shows index 0 of each list in its detail panel. Each of the three lists needs at least
        // one entry, or the indexing throws.
        OnShopWeaponSelectedHandler(0, weaponInforList[0]);
        OnShopItemSelectedHandler(0, itemInforList[0]);
        OnShopPowerUpSelectedHandler(0, powerUpInforList[0]);

        // Loaded last. Nothing in Start reads it, but OnStartGame and the locked-slot click
        // handler do.
        attributeList = PlayerPrefsManager.GetEquipeAttributes();
    }

    /// <summary>
    /// Both the purchase-complete listener and the receipt check in Start call this overload. Both
    /// pass isRestore as true, so the thank-you dialog is not shown on these paths.
    /// </summary>
    private void OnCompletePurchaseItem(Product product)
    {
        OnCompletePurchaseItem(product, true);
    }

    /// <summary>
    /// First it records the product and unlocks its slot. Then it logs analytics, shows a thank-you
    /// dialog only when isRestore is false, and subscribes to a push topic.
    /// </summary>
    private void OnCompletePurchaseItem(Product product, bool isRestore)
    {
        // Everything below reads product.definition, so a null product stops the method here.
        if (product == null) return;
        // The purchase is recorded before the slot is touched. The next Start then unlocks the
        // slot straight from PlayerPrefs without asking the store.
        PlayerPrefsManager.SetBool(product.definition.id, true);
        {
            // Only the first slot whose child IAPButton matches the product id is unlocked. The
            // loop breaks after that slot.
            for (int i = 0; i < this.powerUpSlots.Length; i++)
            {
                EquipSlot slot = powerUpSlots[i];
                    
                var iapButton = slot.GetComponentInChildren<IAPButton>();
                if(iapButton == null || !product.definition.id.Equals(iapButton.productId)) continue;
                iapButton.enabled = false;
                slot.isLocked = false;
                slot.Empty();
                if (slot.GetComponentInChildren<Button>() != null)
                {
                    slot.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
                }
                if (slot.GetComponentInChildren<Text>() != null)
                {
                    slot.GetComponentInChildren<Text>().gameObject.SetActive(false);
                }
                // The index is copied so the closure keeps this slot's position after the loop
                // ends.
                int pos = i;
                powerUpSlots[pos].OnClick(() => this.OnEquipPowerUpButtonClick(pos, powerUpSlots[pos]));
                break;
            }
        }

        // Any exception while building or sending the analytics event is discarded. The dialog and
        // the topic subscription after it still run.
        try
        {
            OneTracker.Instance.SetUserProperty("purchased", "true");
            Parameter[] parameters =
            {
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
                new Parameter("unlock_slot", TextUtil.ToString(product.definition.id)),
            };

            // The event name is built by putting the product id into the event's format string, so
            // each slot product logs under its own name.
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_EQUIP_SLOT_IAP_SUCCESS, product.definition.id), parameters);
        }
        catch (Exception)
        {
        }

        if (!isRestore)
        {
            new DialogBuilder().SetTitle("SUCCESS").SetMessage("Thank you very much for your purchase!").Show();
        }

        // Runs after every purchase that reaches this point, whether or not it was a restore.
        CloudMessageReceiver.SubscribeTopic("zs-purchased");
    }

    /// <summary>
    /// Logs the failure with the same product fields as a success plus the reason. It then shows a
    /// retry notice unless the user cancelled.
    /// </summary>
    private void OnFailPurchaseItem(Product product, PurchaseFailureReason reason)
    {
        try
        {
            Parameter[] parameters =
            {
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

            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_EQUIP_SLOT_IAP_FAIL, product.definition.id), parameters);
        }
        catch (Exception)
        {
        }

        // A cancellation by the user is logged but shows no dialog.
        if (reason == PurchaseFailureReason.UserCancelled) return;
        new DialogBuilder().SetTitle("NOTICE").SetMessage("Oops! Something went wrong!\nPlease try again later!\n\nIf you've already purchased this item, please go to Setting menu and Restore Purchases!").Show();
    }


    /// <summary>
    /// Recomputes the totals from scratch on every call. For example, with a default health of 100
    /// and two equipped power-ups giving health 20 and 30 and shield 0 and 50, the totals are
    /// health 150 and shield 50. The labels then read "150" and "50".
    /// </summary>
    private void EquipPlayerPowerUp()
    {
        playerHealth = GameConfig.Instance.defaultHealth;
        playerShield = 0f;
        // When both barrier types are equipped, the default barrier is dropped, so only the stone
        // barrier's bonuses count and only it is saved. The entry is removed from the map for the
        // rest of this menu's life.
        if(equipedPowerUpInforList.ContainsKey(BONUS_ATTRIBUTE_TYPE.BARRIER_DEFAULT) && equipedPowerUpInforList.ContainsKey(BONUS_ATTRIBUTE_TYPE.BARRIER_STONE))        
        {
            equipedPowerUpInforList.Remove(BONUS_ATTRIBUTE_TYPE.BARRIER_DEFAULT);
        }
        // The equipped types are saved before the totals are added up. Their order is the map's
        // enumeration order.
        PlayerPrefsManager.SetEquipedBonusAttributes(equipedPowerUpInforList.Keys.ToList());
        
        foreach(var item in equipedPowerUpInforList)
        {
            playerHealth += item.Value.bonusHealth;
            playerShield += item.Value.bonusShield;
        }
        if (playerHealthLevel != null)
        {
            playerHealthLevel.text = playerHealth.ToString("N0");
        }
        if (playerShieldLevel != null)
        {
            playerShieldLevel.text = playerShield.ToString("N0");
        }
    }

    /// <summary>
    /// Builds game objects from the current selections and puts them into PlayerEquipmentContainer.
    /// Each call replaces the container's previous lists.
    /// </summary>
    public void OnStartGame()
    {
        // Weapons are built in the order of selectedWeaponList, which matches the order they were
        // equipped.
        var weaponObjs = playerEquipmentsManager.BuildWeapons(this.selectedWeaponList);
        SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns = weaponObjs;

        // Every unlocked item is built, not only the items shown in explosion slots.
        List<ITEM_TYPE> selectedItemList = new List<ITEM_TYPE>();
        for (int i = 0; i < itemInforList.Count; i++)
        {
            if (itemInforList[i].isUnlock)
              selectedItemList.Add(itemInforList[i].type);
        }
        var itemObjs = playerEquipmentsManager.BuildItems(selectedItemList);
        // The item objects are deactivated before they are handed to the container.
        foreach (var io in itemObjs)
        {
            io.gameObject.SetActive(false);
        }
        SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeItems = itemObjs;


        var attributeInfors = playerEquipmentsManager.BuildAttributes(this.attributeList);
        SingletonBehaviour<PlayerEquipmentContainer>.Instance.attributeInfors= attributeInfors;
        
        // Uses the equipped map's keys, after any barrier removal done by EquipPlayerPowerUp.
        var bonusAttributeInfors = playerEquipmentsManager.BuildBonusAttributes(this.equipedPowerUpInforList.Keys.ToList());
        SingletonBehaviour<PlayerEquipmentContainer>.Instance.bonusAttributeInfors= bonusAttributeInfors;

        // Night vision is chosen when an unlocked NIGHT_VISION entry is in the list panel's data.
        // Otherwise the list falls back to FLASH_LIGHT, so it is never empty.
        List<BONUS_ATTRIBUTE_TYPE> visionSelectedList = new List<BONUS_ATTRIBUTE_TYPE>();
        foreach (var data in powerUpInforList)
        {
            if (data.type == BONUS_ATTRIBUTE_TYPE.NIGHT_VISION && data.isUnlock)
                visionSelectedList.Add(BONUS_ATTRIBUTE_TYPE.NIGHT_VISION);
        }
        if (visionSelectedList.Count <= 0)
            visionSelectedList.Add(BONUS_ATTRIBUTE_TYPE.FLASH_LIGHT);

        var visionObjs = playerEquipmentsManager.BuildItemVisions(visionSelectedList);
        SingletonBehaviour<PlayerEquipmentContainer>.Instance.baseItemVisionInfors = visionObjs;

        // Called from the shop, or from the ShowEquip overload that takes no level, stage and
        // level stay -1. In that case only the loadout is built and no scene is loaded.
        if (stage >= 0 && level >= 0)
        {
            StartCoroutine(StartLoadingGame(0.1f));
        }
    }
    
    /// <summary>
    /// Saves the selected stage and level and packs both as strings into a "GamePlay" intent. It
    /// then waits for the given delay before loading. OnStartGame passes 0.1 seconds.
    /// </summary>
    IEnumerator StartLoadingGame(float delay)
    {
        PlayerPrefsManager.SetSelectedStage(stage);
        PlayerPrefsManager.SetSelectedLevel(level);
        
        Intent intent = new Intent("GamePlay");
        intent.PutExtra("stage", stage.ToString());
        intent.PutExtra("level", level.ToString());

        yield return new WaitForSeconds(delay);
        SceneLoader.Load(intent, true);
    }

    /// <summary>
    /// Moves the list highlight to the chosen position and shows that entry in the detail panel.
    /// Each step is skipped if its panel is missing.
    /// </summary>
    private void OnShopItemSelectedHandler(int position, BaseItemInfor itemInfor)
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
    /// Builds and shows the upgrade or unlock dialog for an item. The item's current stats are
    /// compared with the next level's stats, each scaled to a 0 to 1 bar using limits from
    /// GameConfig.
    /// </summary>
    private void OnUpgradeItemButtonHandler(int position, BaseItemInfor itemInfor)
    {
        if (itemInfor == null) return;

        string dialogTitle = "UPGRADE";
        OpCoin costUpgradeItem = itemInfor.Cost;
        BaseItemInfor itemInforUpgrade = null;
        // The level is scaled against maxLevel minus one. For example, level 2 with maxLevel 5
        // gives 2/4 = 0.5. With a maxLevel of 1 the float division gives infinity or NaN instead
        // of throwing.
        float oldPowerLevel = ((float) itemInfor.level) / ((float) (itemInfor.maxLevel - 1));

        // A locked item shows the unlock title and cost. With no next-level data, each bar shows
        // the current stat as "new" and 0 as "old", and no deltas are added.
        if (!itemInfor.isUnlock)
        {
            dialogTitle = "UNLOCK";
            costUpgradeItem = itemInfor.costToUnlock;
        }
        else
        {
            // The preview comes from the upgrader's next level. If there is no upgrader, or no
            // data at that level, the dialog falls back to the single-stat view.
            var itemUpgrader = playerEquipmentsManager.GetItemUpgrader(itemInfor.type);
            if (itemUpgrader != null)
            {
                itemInforUpgrade = itemUpgrader.GetInfor(itemUpgrader.currentLevel + 1);
            }

            // An unlocked item at level 0 shows 0.1 instead of 0.
            if (itemInfor.level == 0)
            {
                oldPowerLevel = .1f;
            }
        }

        // The cooldown bar is inverted: the minimum cooldown is divided by the delay, so a shorter
        // delay gives a longer bar. For example, with a minimum of 2, delay 4 gives 0.5 and delay
        // 2.5 gives 0.8. A delay of 0 maps to 0. Costs of zero or less become empty strings.
        var builder = new UpgradeDialogBuilder()
                        .SetDialogTitle(dialogTitle)
                        .SetWeaponTitle(itemInfor.title)
                        .SetWeaponIcon(itemInfor.isUnlock ? itemInfor.displaySprites.equipSprite : itemInfor.displaySprites.equipSpriteLocked)
                        .SetWeaponLevel(oldPowerLevel)
                        .SetPowerTitle1("Damage")
                        .SetOldPowerLevel1(itemInforUpgrade == null ? 0f : itemInfor.damage / GameConfig.Instance.maxWeaponDamage)
                        .SetNewPowerLevel1(itemInforUpgrade == null ? itemInfor.damage / GameConfig.Instance.maxWeaponDamage : itemInforUpgrade.damage / GameConfig.Instance.maxWeaponDamage)
                        .SetPowerTitle2("Cool Down")
                        .SetOldPowerLevel2(itemInforUpgrade == null ? 0f : (itemInfor.delay == 0f ? 0f : GameConfig.Instance.minItemCoolDownDelay / itemInfor.delay))
                        .SetNewPowerLevel2(itemInforUpgrade == null ? (itemInfor.delay == 0f ? 0f : GameConfig.Instance.minItemCoolDownDelay / itemInfor.delay) : (itemInforUpgrade.delay == 0f ? 0f : GameConfig.Instance.minItemCoolDownDelay / itemInforUpgrade.delay))
                        .SetPowerTitle3("Duration")
                        .SetOldPowerLevel3(itemInforUpgrade == null ? 0f : itemInfor.duration / GameConfig.Instance.maxItemDuration)
                        .SetNewPowerLevel3(itemInforUpgrade == null ? itemInfor.duration / GameConfig.Instance.maxItemDuration : itemInforUpgrade.duration / GameConfig.Instance.maxItemDuration)
                        .SetCostInGold(costUpgradeItem.gold <= 0 ? string.Empty : costUpgradeItem.gold.ToString("N0"))
                        .SetCostInRuby(costUpgradeItem.ruby <= 0 ? string.Empty : costUpgradeItem.ruby.ToString("N0"))
                        .SetOnPositiveButtonClick(() => this.UpgradeItem(position, itemInfor));
        // A delta label is set only for a bar that changes. For example, damage going from 10 to
        // 12 gives "+2.00". The cooldown delta shows the drop in delay with a "-" prefix.
        if (itemInfor.isUnlock && itemInforUpgrade != null)
        {
            if (builder.NewPowerLevel1 - builder.OldPowerLevel1 != 0f)
                builder.SetDeltaPowerLevel1("+" + (itemInforUpgrade.damage - itemInfor.damage).ToString("N2"));
            if (builder.NewPowerLevel2 - builder.OldPowerLevel2 != 0f)
                builder.SetDeltaPowerLevel2("-" + (itemInfor.delay - itemInforUpgrade.delay).ToString("N2"));
            if (builder.NewPowerLevel3 - builder.OldPowerLevel3 != 0f)
                builder.SetDeltaPowerLevel3("+" + (itemInforUpgrade.duration - itemInfor.duration).ToString("N2"));
        }

        builder.Show();
    }

    /// <summary>
    /// Sends a locked item to the store's unlock call and an unlocked item to its upgrade call.
    /// Both callbacks show the not-enough-gems dialog for any status other than SUCCESS.
    /// </summary>
    private void UpgradeItem(int position, BaseItemInfor itemInfor)
    {
        if (itemInfor == null) return;

        if (!itemInfor.isUnlock)
        {
            this.equipmentsStore.UnlockItem(itemInfor, (Response response, BaseItemInfor unlockedItem) =>
                                                {
                                                    if (response.status == (int) Response.Status.SUCCESS)
                                                    {
                                                        UpgradeDialog.Hide();
                                                        if (unlockedItem != null)
                                                        {
                                                            // The new object replaces the old one at the same
                                                            // index, and the list is reassigned so the panel
                                                            // picks it up. Slots that store this index stay
                                                            // valid.
                                                            itemInforList[position] = unlockedItem;
                                                            itemListPanel.ItemList = itemInforList;
                                                            itemListPanel.Show(position);
                                                            if (itemDetailPanel != null)
                                                            {
                                                                itemDetailPanel.Show(position,unlockedItem);
                                                            }

                                                            itemDetailPanel.UpgradeTime();

                                                            // A newly unlocked item goes straight into the first
                                                            // empty explosion slot, if there is one.
                                                            this.EquipItemHandler(position, unlockedItem);

                                                            // The analytics fields come from the object as it
                                                            // was before the unlock, so they report its old
                                                            // level and its unlock cost.
                                                            Parameter[] parameters =
                                                            {
                                                                new Parameter("title", itemInfor.title),
                                                                new Parameter("level", itemInfor.level),
                                                                new Parameter("action", "unlock"),
                                                                new Parameter("price", string.Format("{0} golds and {1} ruby", itemInfor.costToUnlock.gold, itemInfor.costToUnlock.ruby))
                                                            };
                                                            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UNLOCK_ITEM, unlockedItem.title), parameters);
                                                            SingletonBehaviour<SoundManager>.Instance.PlaySoundBuySuccess();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        new DialogBuilder().SetTitle("NOTICE").SetMessage("You don't have enough gems!\nGo and buy some gems now?")
                                                                            .SetOnPositiveButtonClick(OnClickedPopupOK).SetOnNegativeButtonClick(OnClickedPopupClose).Show();
                                                    }
                                                }
            );
        }
        else
        {
            this.equipmentsStore.UpgradeItem(itemInfor, (Response response, BaseItemInfor upgradedItem) =>
                                                        {
                                                            if (response.status == (int) Response.Status.SUCCESS)
                                                            {
                                                                UpgradeDialog.Hide();
                                                                if (upgradedItem != null)
                                                                {
                                                                    itemInforList[position] = upgradedItem;
                                                                    itemListPanel.ItemList = itemInforList;
                                                                    itemListPanel.Show(position);
                                                                    if (itemDetailPanel != null)
                                                                    {
                                                                        itemDetailPanel.Show(position, upgradedItem);
                                                                    }

                                                                    // The slot showing the upgraded item is found by
                                                                    // title and refreshed. For example, level 3 of
                                                                    // maxLevel 5 gives a bar of (3-1)/(5-1) = 0.5, and
                                                                    // level 1 always shows 0.1.
                                                                    for (int i = 0; i < explosionSlots.Length; i++)
                                                                    {
                                                                        EquipSlot slot = explosionSlots[i];
                                                                        if (!slot.IsEmpty && slot.Infor.title.Equals(upgradedItem.title))
                                                                        {
                                                                            slot.Active(position, upgradedItem, upgradedItem.displaySprites.equipSprite, upgradedItem.level == 1 ? 0.1f : ((float) (upgradedItem.level - 1) / ((float) (upgradedItem.maxLevel - 1))));
                                                                            break;
                                                                        }
                                                                    }

                                                                    itemDetailPanel.UpgradeTime();

                                                                    // The new level is reported as the old level plus
                                                                    // one. The price is the old object's upgrade cost.
                                                                    Parameter[] parameters =
                                                                    {
                                                                        new Parameter("title", itemInfor.title),
                                                                        new Parameter("level", itemInfor.level + 1),
                                                                        new Parameter("action", "upgrade"),
                                                                        new Parameter("price", string.Format("{0} golds and {1} ruby", itemInfor.Cost.gold, itemInfor.Cost.ruby))
                                                                    };
                                                                    OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UPGRADE_ITEM, upgradedItem.title), parameters);
                                                                    SingletonBehaviour<SoundManager>.Instance.PlaySoundUpgradeSuccess();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                new DialogBuilder().SetTitle("NOTICE").SetMessage("You don't have enough gems!\nGo and buy some gems now?")
                                                                                    .SetOnPositiveButtonClick(OnClickedPopupOK).SetOnNegativeButtonClick(OnClickedPopupClose).Show();
                                                            }
                                                        }
            );
        }

    }

    /// <summary>
    /// Puts an unlocked item into the first empty explosion slot. If every slot is full, nothing
    /// happens and no message is shown.
    /// </summary>
    private void EquipItemHandler(int position, BaseItemInfor itemInfor)
    {
        if (itemInfor == null) return;
        if (!itemInfor.isUnlock) return;
        
        for(int i=0;i<explosionSlots.Length;i++)
        {
            EquipSlot slot = explosionSlots[i];
            if (!slot.IsEmpty) continue;
            slot.Active(position, itemInfor, itemInfor.displaySprites.equipSprite, itemInfor.level == 1 ? 0.1f : ((float)(itemInfor.level - 1) / (float)(itemInfor.maxLevel - 1)));
            break;
        }
    }

    /// <summary>
    /// Moves the power-up list highlight to the chosen position and shows that entry in the detail
    /// panel. Each step is skipped if its panel is missing.
    /// </summary>
    private void OnShopPowerUpSelectedHandler(int position, BaseBonusAttributeInfor itemInfor)
    {
        if (powerUpListPanel != null)
        {
            powerUpListPanel.selectedIndex = position;
        }
        
        if (powerUpDetailPanel != null)
        {
            powerUpDetailPanel.Show(position, itemInfor);
        }
    }
    
    /// <summary>
    /// Always titles the dialog "UNLOCK" and charges the unlock cost. Each "old" bar is 0 and each
    /// "new" bar is the power-up's bonus. For example, a health bonus of 50 against a maximum of
    /// 200 gives 0.25. The reload bar is inverted: a maximum of 10 over a 20 percent reduction
    /// gives 0.5. Values of zero or less give 0.
    /// </summary>
    private void OnUpgradePowerUpButtonHandler(int position, BaseBonusAttributeInfor itemInfor)
    {
        if (itemInfor == null) return;

        string dialogTitle = "UNLOCK";
        OpCoin costUnlockPowerUp = itemInfor.costToUnlock;
        float oldPowerLevel = ((float)itemInfor.level) / ((float)(itemInfor.maxLevel - 1));

        var builder = new UpgradeDialogBuilder()
                        .SetDialogTitle(dialogTitle)
                        .SetWeaponTitle(itemInfor.title)
                        .SetWeaponIcon(itemInfor.isUnlock ? itemInfor.displaySprites.equipSprite : itemInfor.displaySprites.equipSpriteLocked)
                        .SetWeaponLevel(oldPowerLevel)
                        .SetPowerTitle1("Health")
                        .SetOldPowerLevel1(0)
                        .SetNewPowerLevel1(itemInfor.bonusHealth <= 0 ? 0 : (itemInfor.bonusHealth / GameConfig.Instance.maxPowerUpHealth))
                        .SetPowerTitle2("Shield")
                        .SetOldPowerLevel2(0)
                        .SetNewPowerLevel2(itemInfor.bonusShield <= 0 ? 0 : (itemInfor.bonusShield / GameConfig.Instance.maxPowerUpShield))
                        .SetPowerTitle3("Reload Rate")
                        .SetOldPowerLevel3(0)
                        .SetNewPowerLevel3(itemInfor.decreasingReloadingPercent <= 0 ? 0 : GameConfig.Instance.maxPowerUpReloadRate / itemInfor.decreasingReloadingPercent)
                        .SetCostInGold(costUnlockPowerUp.gold <= 0 ? string.Empty : costUnlockPowerUp.gold.ToString("N0"))
                        .SetCostInRuby(costUnlockPowerUp.ruby <= 0 ? string.Empty : costUnlockPowerUp.ruby.ToString("N0"))
                        .SetOnPositiveButtonClick(() => this.UpgradePowerUp(position, itemInfor));
        builder.Show();
    }

    /// <summary>
    /// Before contacting the store, it requires at least one slot that is both unlocked and empty.
    /// The unlock then runs only for a power-up that is still locked.
    /// </summary>
    private void UpgradePowerUp(int position, BaseBonusAttributeInfor itemInfor)
    {
        if (itemInfor == null) return;

        bool emptySlotExist = false;
        bool lockedSlotExist = false;
        // For example, with slots [unlocked and filled, locked], no empty slot exists and a locked
        // one does. The message then suggests buying a new slot.
        foreach (var slot in powerUpSlots)
        {
            if (slot.isLocked == false && slot.IsEmpty)
                emptySlotExist = true;
            if (slot.isLocked)
                lockedSlotExist = true;
        }

        if (!emptySlotExist)
        {
            new DialogBuilder().SetTitle("NOTICE")
                .SetMessage(lockedSlotExist ? "All Power Up slots are full!\nBuy a new slot!" : "All Power Up slots are full!")
                .Show();
            return;
        }

        if (!itemInfor.isUnlock)
        {
            this.equipmentsStore.UnlockBonusAttribute(itemInfor, (Response response, BaseBonusAttributeInfor unlockedItem) =>
                                                {
                                                    if (response.status == (int) Response.Status.SUCCESS)
                                                    {
                                                        UpgradeDialog.Hide();
                                                        if (unlockedItem != null)
                                                        {
                                                            // The same index replacement as for items. The list
                                                            // panel is refreshed at the unlocked position.
                                                            powerUpInforList[position] = unlockedItem;
                                                            powerUpListPanel.ItemList = powerUpInforList;
                                                            powerUpListPanel.Show(position);
                                                            if (powerUpDetailPanel != null)
                                                            {
                                                                powerUpDetailPanel.Show(position,unlockedItem);
                                                            }

                                                            powerUpDetailPanel.UpgradeTime();

                                                            // The map entry is added before the slot is filled,
                                                            // and the totals are recomputed last. This way the
                                                            // saved bonus attributes and the health and shield
                                                            // labels include the new power-up.
                                                            equipedPowerUpInforList.Add(unlockedItem.type, unlockedItem);
                                                            this.EquipPowerUpHandler(position, unlockedItem);
                                                            this.EquipPlayerPowerUp();
                                                            
                                                            Parameter[] parameters =
                                                            {
                                                                new Parameter("title", itemInfor.title),
                                                                new Parameter("level", itemInfor.level),
                                                                new Parameter("action", "unlock"),
                                                                new Parameter("price", string.Format("{0} golds and {1} ruby", itemInfor.costToUnlock.gold, itemInfor.costToUnlock.ruby))
                                                            };
                                                            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UNLOCK_POWERUP, unlockedItem.title), parameters);
                                                            SingletonBehaviour<SoundManager>.Instance.PlaySoundBuySuccess();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        new DialogBuilder().SetTitle("NOTICE").SetMessage("You don't have enough gems!\nGo and buy some gems now?")
                                                                            .SetOnPositiveButtonClick(OnClickedPopupOK).SetOnNegativeButtonClick(OnClickedPopupClose).Show();
                                                    }
                                                }
            );
            return;
        }
    }
    
    /// <summary>
    /// Fills the first slot that is both empty and unlocked. Locked slots are skipped even when
    /// they are empty.
    /// </summary>
    private void EquipPowerUpHandler(int position, BaseBonusAttributeInfor itemInfor)
    {
        if (itemInfor == null) return;
        if (!itemInfor.isUnlock) return;
        
        foreach(var slot in powerUpSlots)
        {
            if (!(slot.IsEmpty && slot.isLocked == false)) 
                continue;
            slot.Active(position, itemInfor, itemInfor.displaySprites.equipSprite, itemInfor.level == 1 ? 0.1f : ((float)(itemInfor.level - 1) / (float)(itemInfor.maxLevel - 1)));
            break;
        }
    }
    
    /// <summary>
    /// Tells the detail panel whether this weapon type is currently equipped.
    /// </summary>
    private void OnShopWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfo)
    {
        if (weaponListPanel != null)
        {
            this.weaponListPanel.selectedIndex = position;
        }
        
        if (weaponDetailPanel != null)
        {
            this.weaponDetailPanel.Show(position, weaponInfo, this.selectedWeaponList.Contains(weaponInfo.type));
        }
    }

    /// <summary>
    /// Builds the weapon dialog the same way as the item dialog, but with different stats. Damage
    /// is scaled by maxWeaponDamage. The fire-rate bar is inverted as the minimum divided by the
    /// fire rate. The clip bar is ammoInClip over maxWeaponBackpackAmmo, so a clip of 30 against
    /// 300 gives 0.1.
    /// </summary>
    private void OnUpgradeWeaponButtonHander(int position, BaseWeaponInfor weaponInfor)
    {
        if (weaponInfor == null) return;

        string dialogTitle = "UPGRADE";
        OpCoin costUpgradeWeapon = weaponInfor.Cost;
        BaseWeaponInfor weaponInforUpgrade = null;
        float oldPowerLevel = ((float)weaponInfor.level) / ((float)(weaponInfor.maxLevel - 1));
        
        if (!weaponInfor.isUnlock)
        {
            dialogTitle = "UNLOCK";
            costUpgradeWeapon = weaponInfor.costToUnlock;
        }
        else
        {
            var weaponUpgrader = playerEquipmentsManager.GetWeaponUpgrader(weaponInfor.type);
            if (weaponUpgrader != null)
            {
                weaponInforUpgrade = weaponUpgrader.GetInfor(weaponUpgrader.currentLevel + 1);
            }

            if (weaponInfor.level == 0)
            {
                oldPowerLevel = .1f;
            }
        }

        var builder = new UpgradeDialogBuilder()
                        .SetDialogTitle(dialogTitle)
                        .SetWeaponTitle(weaponInfor.title)
                        .SetWeaponIcon(weaponInfor.isUnlock ? weaponInfor.displaySprites.equipSprite : weaponInfor.displaySprites.equipSpriteLocked)
                        .SetWeaponLevel(oldPowerLevel)
                        .SetOldPowerLevel1(weaponInforUpgrade == null ? 0 : (weaponInfor.damage / GameConfig.Instance.maxWeaponDamage))
                        .SetNewPowerLevel1(weaponInforUpgrade == null ? (weaponInfor.damage / GameConfig.Instance.maxWeaponDamage) : (weaponInforUpgrade.damage / GameConfig.Instance.maxWeaponDamage))
                        .SetOldPowerLevel2(weaponInforUpgrade == null ? 0 : (weaponInfor.fireRate == 0 ? 0 : (GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate)))
                        .SetNewPowerLevel2(weaponInforUpgrade == null ? (weaponInfor.fireRate == 0 ? 0 : GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate) : (weaponInforUpgrade.fireRate == 0 ? 0 : GameConfig.Instance.minWeaponFireRate / weaponInforUpgrade.fireRate))
                        .SetOldPowerLevel3(weaponInforUpgrade == null ? 0 : (weaponInfor.ammoInClip / (float)GameConfig.Instance.maxWeaponBackpackAmmo))
                        .SetNewPowerLevel3(weaponInforUpgrade == null ? (weaponInfor.ammoInClip / (float)GameConfig.Instance.maxWeaponBackpackAmmo) : (weaponInforUpgrade.ammoInClip / (float)GameConfig.Instance.maxWeaponBackpackAmmo))
                        .SetCostInGold(costUpgradeWeapon.gold <= 0 ? string.Empty : costUpgradeWeapon.gold.ToString("N0"))
                        .SetCostInRuby(costUpgradeWeapon.ruby <= 0 ? string.Empty : costUpgradeWeapon.ruby.ToString("N0"))
                        .SetOnPositiveButtonClick(() => this.UpgradeWeapon(position, weaponInfor));

        // The fire-rate delta shows the drop from the old rate to the new one with a "-" prefix.
        // The clip delta is formatted with two decimals.
        if (weaponInfor.isUnlock && weaponInforUpgrade != null)
        {
            if (builder.NewPowerLevel1 - builder.OldPowerLevel1 != 0) 
                builder.SetDeltaPowerLevel1("+" + (weaponInforUpgrade.damage - weaponInfor.damage).ToString("N2"));
            if (builder.NewPowerLevel2 - builder.OldPowerLevel2 != 0)
                builder.SetDeltaPowerLevel2("-" + (weaponInfor.fireRate - weaponInforUpgrade.fireRate).ToString("N2"));
            if (builder.NewPowerLevel3 - builder.OldPowerLevel3 != 0)
                builder.SetDeltaPowerLevel3("+" + (weaponInforUpgrade.ammoInClip - weaponInfor.ammoInClip).ToString("N2"));
        }

        builder.Show();
    }

    /// <summary>
    /// Unlocks a locked weapon or upgrades an unlocked one through the store. Unlike items and
    /// power-ups, a newly unlocked weapon is not equipped automatically.
    /// </summary>
    private void UpgradeWeapon(int position, BaseWeaponInfor weaponInfor)
    {
        if (weaponInfor == null) return;

        if (!weaponInfor.isUnlock)
        {
            this.equipmentsStore.UnlockWeapon(weaponInfor, (Response response, BaseWeaponInfor unlockedWeapon) =>
                                                {
                                                    if (response.status == (int) Response.Status.SUCCESS)
                                                    {
                                                        UpgradeDialog.Hide();
                                                        if (unlockedWeapon != null)
                                                        {
                                                            weaponOriginalList.Add(unlockedWeapon.type);
                                                            weaponInforList[position] = unlockedWeapon;
                                                            weaponListPanel.WeaponList = weaponInforList;
                                                            weaponListPanel.Show(position);
                                                            if (weaponDetailPanel != null)
                                                            {
                                                                weaponDetailPanel.Show(position, unlockedWeapon, this.selectedWeaponList.Contains(unlockedWeapon.type));
                                                            }

                                                            weaponDetailPanel.UpgradeTime();

                                                            Parameter[] parameters =
                                                            {
                                                                new Parameter("title", weaponInfor.title),
                                                                new Parameter("level", weaponInfor.level),
                                                                new Parameter("action", "unlock"),
                                                                new Parameter("price", string.Format("{0} golds and {1} ruby", weaponInfor.costToUnlock.gold, weaponInfor.costToUnlock.ruby))
                                                            };
                                                            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UNLOCK_WEAPON, unlockedWeapon.title), parameters);
                                                            SingletonBehaviour<SoundManager>.Instance.PlaySoundBuySuccess();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        new DialogBuilder().SetTitle("NOTICE").SetMessage("You don't have enough gems!\nGo and buy some gems now?")
                                                                            .SetOnPositiveButtonClick(OnClickedPopupOK).SetOnNegativeButtonClick(OnClickedPopupClose).Show();
                                                    }
                                                }
            );
        }
        else
        {
            this.equipmentsStore.UpgradeWeapon(weaponInfor, (Response response, BaseWeaponInfor upgradedWeapon) =>
                                                        {
                                                            if (response.status == (int) Response.Status.SUCCESS)
                                                            {
                                                                UpgradeDialog.Hide();
                                                                if (upgradedWeapon != null)
                                                                {
                                                                    weaponInforList[position] = upgradedWeapon;
                                                                    weaponListPanel.WeaponList = weaponInforList;
                                                                    weaponListPanel.Show(position);
                                                                    if (weaponDetailPanel != null)
                                                                    {
                                                                        weaponDetailPanel.Show(position, upgradedWeapon, this.selectedWeaponList.Contains(upgradedWeapon.type));
                                                                    }

                                                                    // Only the first slot whose weapon title matches is
                                                                    // refreshed with the new level.
                                                                    for (int i = 0; i < weaponSlots.Length; i++)
                                                                    {
                                                                        EquipSlot slot = weaponSlots[i];
                                                                        if (!slot.IsEmpty && slot.Infor.title.Equals(upgradedWeapon.title))
                                                                        {
                                                                            slot.Active(position, upgradedWeapon, upgradedWeapon.displaySprites.equipSprite, upgradedWeapon.level == 1 ? 0.1f : ((float) (upgradedWeapon.level - 1) / ((float) (upgradedWeapon.maxLevel - 1))));
                                                                            break;
                                                                        }
                                                                    }

                                                                    weaponDetailPanel.UpgradeTime();

                                                                    Parameter[] parameters =
                                                                    {
                                                                        new Parameter("title", weaponInfor.title),
                                                                        new Parameter("level", weaponInfor.level + 1),
                                                                        new Parameter("action", "upgrade"),
                                                                        new Parameter("price", string.Format("{0} golds and {1} ruby", weaponInfor.Cost.gold, weaponInfor.Cost.ruby))
                                                                    };
                                                                    OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UPGRADE_WEAPON, upgradedWeapon.title), parameters);
                                                                }
                                                                // The upgrade sound plays on every SUCCESS status,
                                                                // even when no upgraded weapon object comes back.
                                                                SingletonBehaviour<SoundManager>.Instance.PlaySoundUpgradeSuccess();
                                                            }
                                                            else
                                                            {
                                                                new DialogBuilder().SetTitle("NOTICE").SetMessage("You don't have enough gems!\nGo and buy some gems now?")
                                                                                    .SetOnPositiveButtonClick(OnClickedPopupOK).SetOnNegativeButtonClick(OnClickedPopupClose).Show();
                                                            }
                                                        }
            );

        }
    }

    /// <summary>
    /// Toggles a weapon. An equipped type is removed from its slot, unless that slot is 0. An
    /// unequipped type takes the first empty slot. Each change saves the list to PlayerPrefs, plays
    /// a sound and raises an OnWeaponEquipChange event.
    /// </summary>
    private void OnEquipWeaponHandler(int position, BaseWeaponInfor weaponInfor)
    {
        if (weaponInfor == null) return;
        if (!weaponInfor.isUnlock) return;

        if (this.selectedWeaponList.Contains(weaponInfor.type))
        {
            for(int i=0;i<weaponSlots.Length;i++)
            {
                EquipSlot slot = weaponSlots[i];
                if (slot.IsEmpty || slot.Infor == null) continue;

                // Weapon slots hold only weapon info here, so the cast always yields a
                // BaseWeaponInfor.
                BaseWeaponInfor slotInfor = slot.Infor as BaseWeaponInfor;
                if (slotInfor.type != weaponInfor.type) continue;

                // Returning here also leaves selectedWeaponList and the saved preferences
                // unchanged.
                if(i==0)//it is primary weapon, it couldn't be unequipped
                {
                    return;
                }

                this.selectedWeaponList.Remove(weaponInfor.type);                
                slot.Empty();
                PlayerPrefsManager.SetEquipedWeapon(this.selectedWeaponList);
                SingletonBehaviour<SoundManager>.Instance.PlaySoundEquipWeapon();

                OnWeaponEquipChange evt = new OnWeaponEquipChange();
                evt.weaponInfor = weaponInfor;
                evt.isEquiped = false;
                EventManager.Instance.TriggerEvent(evt);
            }
        }
        else
        {
            foreach(var slot in weaponSlots)
            {
                if (!slot.IsEmpty) continue;
                // The type is appended to the end of the list, whichever slot it fills. For
                // example, with A, B and C in slots 0 to 2, unequipping B and then equipping D
                // gives [A, C, D]. After a restart, Start refills the slots as A, C, D.
                this.selectedWeaponList.Add(weaponInfor.type);
                slot.Active(position, weaponInfor, weaponInfor.displaySprites.equipSprite, weaponInfor.level == 1 ? 0.1f : ((float)(weaponInfor.level - 1) / (float)(weaponInfor.maxLevel - 1)));
                PlayerPrefsManager.SetEquipedWeapon(this.selectedWeaponList);
                SingletonBehaviour<SoundManager>.Instance.PlaySoundEquipWeapon();
                
                OnWeaponEquipChange evt = new OnWeaponEquipChange();
                evt.weaponInfor = weaponInfor;
                evt.isEquiped = true;
                EventManager.Instance.TriggerEvent(evt);
                return;
            }
            // Reached only when no weapon slot is empty.
            new DialogBuilder().SetTitle("NOTICE").SetMessage("All weapon slots are full!\nUnequip one weapon for empty slot.").Show();
        }
    }
    
    /// <summary>
    /// Switches to the weapons tab. If the slot holds a weapon, it selects that weapon by the
    /// slot's stored index and tells the list panel to refresh. An empty slot only switches the
    /// tab.
    /// </summary>
    private void OnEquipWeaponButtonClick(int pos, EquipSlot equipSlot)
    {
        this.equipTabs[0].OnTabClick();
        if (equipSlot != null && equipSlot.ItemIndex >= 0 && equipSlot.Infor != null)
        {
            OnShopWeaponSelectedHandler(equipSlot.ItemIndex, (BaseWeaponInfor) equipSlot.Infor);
            weaponListPanel.NotifyDataSetChange();
        }
    }

    /// <summary>
    /// Switches to the power-up tab. A locked slot only logs the click with the player's currency,
    /// loadout and selected level, and the purchase is left to its IAPButton. An unlocked slot
    /// holding a power-up selects it in the list panel.
    /// </summary>
    private void OnEquipPowerUpButtonClick(int pos, EquipSlot equipSlot)
    {
        this.equipTabs[2].OnTabClick();
        if (equipSlot == null)
        {
            return;
        }

        if (equipSlot.isLocked)
        {
            var iapButton = equipSlot.GetComponentInChildren<IAPButton>();
            if (iapButton != null)
            {
                // The types are joined with a trailing comma. For example, weapons A and B give
                // "A,B,", and an empty list gives an empty string.
                string weaponEquipedListString = string.Empty;
                string attributeListString = string.Empty;
                foreach (var d in selectedWeaponList)
                {
                    weaponEquipedListString += d + ",";
                }
                foreach (var d in attributeList)
                {
                    attributeListString += d + ",";
                }
                Debug.Log("weapon_equiped=" + weaponEquipedListString);
                Debug.Log("power_up_items=" + attributeListString);
                // The level field is built from the saved stage and level. For example, stage 2
                // and level 5 give "level_2_5".
                Parameter[] parameters =
                {
                    new Parameter("gold", MoneySystem.Instance.GetCurrentGolds()),
                    new Parameter("ruby", MoneySystem.Instance.GetCurrentRubys()),
                    new Parameter("weapon_equiped", weaponEquipedListString),
                    new Parameter("power_up_items", attributeListString),
                    new Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())),
                };

                OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_EQUIP_SLOT_IAP_CLICK, iapButton.productId), parameters);
            }

            return;
        }

        if (equipSlot.ItemIndex >= 0 && equipSlot.Infor != null)
        {
            OnShopPowerUpSelectedHandler(equipSlot.ItemIndex, (BaseBonusAttributeInfor) equipSlot.Infor);
            powerUpListPanel.NotifyDataSetChange();
        }
    }

    /// <summary>
    /// Switches to the items tab. If the slot holds an item, it selects that item in the list panel
    /// and refreshes the panel.
    /// </summary>
    private void OnEquipExplosionButtonClick(int pos, EquipSlot equipSlot)
    {
        this.equipTabs[1].OnTabClick();
        if (equipSlot != null && equipSlot.ItemIndex >= 0 && equipSlot.Infor != null)
        {
            OnShopItemSelectedHandler(equipSlot.ItemIndex, (BaseItemInfor) equipSlot.Infor);
            itemListPanel.NotifyDataSetChange();
        }
    }

    /// <summary>
    /// Runs when the player accepts the not-enough-gems dialog. It opens the bank with a source tag
    /// that identifies this menu.
    /// </summary>
    private void OnClickedPopupOK()
    {
        BankMenu.Show("equip_menu_go_bank");
    }

    private void OnClickedPopupClose()
    {
    }

    /// <summary>
    /// Bound to the top bar's ruby button in Start. Like the gold button, it passes its own source
    /// tag to the bank.
    /// </summary>
    public void OnRubyButtonClick()
    {
        BankMenu.Show("equip_menu_topbar_ruby");
    }

    public void OnGoldButtonClick()
    {
        BankMenu.Show("equip_menu_topbar_gold");
    }

    /// <summary>
    /// Opens the daily bonus menu with the "bank_menu" source tag.
    /// </summary>
    public void OnClickButtonFreeRuby()
    {
        DailyBonusMenu.Show("bank_menu");
    }
}
