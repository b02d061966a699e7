// The MainMenu scene: the main menu and its map under the menu manager, the stage, equip (and shop) menu prefabs, the
// bank and its first purchase offer (BankPrefabs), the upgrade and notice dialogs, the daily bonus, the quests and the
// gauntlet (QuestPrefabs), the equipment the equip menu reads, the handler of what the last scene passed on, the door.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class MainMenuScene
{
    /// <summary>
    /// Builds the whole scene in one pass. The menu manager's canvas and the main menu under it
    /// come first. The menu and dialog prefabs come next, built under one inactive root and
    /// registered with the manager. The spawner, the equipment and the intent handler follow, and
    /// the door is last.
    /// </summary>
    public static void Build()
    {
        Make.Add<OneTracker>("OneTracker");
        TutorialPrefabs.Menus();
        // The canvas has to exist before the main menu, which is parented to its transform. It
        // also has to exist before the prefab lists further down, since those lists live on it.
        MenuManager menus = Make.Canvas<MenuManager>("Menus");

        MainMenu mainMenu = Make.Ui<MainMenu>("MainMenu", menus.transform);
        Map(mainMenu);
        mainMenu.topBarMenu = TopBar(mainMenu.transform);
        // Make.Field reaches private fields by reflection. If the string does not name a field of
        // the target's type, GetField returns null and SetValue throws a NullReferenceException,
        // so every name passed to it must match the declaration exactly. The "main_menu" source
        // tells this panel apart from the equip menu's copy, which gets "equip_menu".
        Make.Field(mainMenu, "firstTimePurchasePanel", FirstTimePurchase(mainMenu.transform, "main_menu"));
        Make.Button("ButtonShop", mainMenu.transform, mainMenu.OnShopButtonClick);
        DailyBonusPrefab.Button(mainMenu.transform);
        ComboPrefabs.Button(mainMenu);
        DailyBonusPrefab.Finder();

        // Every prefab built below goes under this one inactive root, so none of its components
        // run until a copy is instantiated. Spawner makes a separate root of its own.
        Transform prefabs = Prefabs();
        // Full menus (stage, equip) go into menuPrefabs. Dialogs (upgrade, notice, daily bonus) go
        // into dialogPrefabs, and the helper classes after them add to both lists themselves.
        menus.menuPrefabs.Add(StageMenuPrefab(prefabs));
        menus.menuPrefabs.Add(EquipMenuPrefab(prefabs));
        menus.dialogPrefabs.Add(UpgradeDialogPrefab(prefabs));
        menus.dialogPrefabs.Add(DialogMenuPrefab(prefabs));
        menus.dialogPrefabs.Add(DailyBonusPrefab.Build(prefabs));
        SettingsPrefabs.Add(menus, prefabs);
        BankPrefabs.Add(menus, prefabs);
        CinemaPrefabs.Add(mainMenu, menus, prefabs);
        QuestPrefabs.Add(mainMenu, menus, prefabs);
        Spawner();
        // The grenade and gun prefabs made for the equipment land under the same inactive root.
        Equipments(prefabs);

        Make.Add<MainMenuIntentHandler>("IntentHandler");
        LoadingScene.Door("closed");
    }

    // A menu's top bar: settings or back on the left, the gold and ruby balances.
    public static TopBarMenu TopBar(Transform menu)
    {
        // None of the bar's three buttons gets a listener here. The stage and equip menus add a
        // title text after calling this, because the bar makes none itself.
        TopBarMenu bar = Make.Ui<TopBarMenu>("TopBar", menu);
        bar.buttonLeft = Make.Button("ButtonLeft", bar.transform);
        bar.buttonGold = Make.Button("ButtonGold", bar.transform);
        // The balance text is a child named Gold under its button, starts empty and is not stored
        // on the bar. The ruby text is built the same way.
        Make.Text("Gold", bar.buttonGold.transform, "");
        bar.buttonRuby = Make.Button("ButtonRuby", bar.transform);
        Make.Text("Ruby", bar.buttonRuby.transform, "");
        return bar;
    }

    // Prefabs go under this inactive root: they wake only as the copies the code instantiates.
    public static Transform Prefabs()
    {
        GameObject prefabs = new GameObject("Prefabs");
        // Deactivating the root before anything is parented to it means every child is inactive in
        // the hierarchy from the moment it is attached.
        prefabs.SetActive(false);
        return prefabs.transform;
    }

    /// <summary>
    /// Builds a panel with a single purchase button and stores the source string unchanged. This
    /// file makes two copies, with "main_menu" and "equip_menu".
    /// </summary>
    static FirstTimePurchasePanel FirstTimePurchase(Transform menu, string source)
    {
        FirstTimePurchasePanel panel = Make.Ui<FirstTimePurchasePanel>("FirstTimePurchasePanel", menu);
        panel.btnPurchase = Make.Button("ButtonPurchase", panel.transform);
        panel.source = source;
        return panel;
    }

    // The map: a button per stage, a lock over every stage after the first, and the shop area.
    static void Map(MainMenu mainMenu)
    {
        // The Map object both contains the stage buttons and carries the component that holds
        // their lock animations.
        RandomPlayLockStageAnimations locks = Make.Ui<RandomPlayLockStageAnimations>("Map", mainMenu.transform);
        locks.intervalRange = new Vector2(3f, 6f);
        // There is one slot per locked stage, and stage 1 has none. With 5 stages the array holds
        // 4 entries, and stage s lands at index s - 2: stage 2 at 0, stage 5 at 3. An empty
        // LevelOfStages would give a size of -1, which throws.
        locks.lockAnimations = new StageLockAnimation[GamePlayScene.LevelOfStages.Length - 1];
        for (int stage = 1; stage <= GamePlayScene.LevelOfStages.Length; stage++)
        {
            // The lambda captures s, a fresh copy made each iteration. Capturing stage itself
            // would leave every button calling OnStageButtonClick with the stage count plus one,
            // the value stage holds once the loop ends.
            int s = stage;
            Button button = Make.Button("ButtonStage" + stage, locks.transform, () => mainMenu.OnStageButtonClick(s));
            // Stage 1 is stored on btnStage1 and gets no lock. The continue skips both the lock
            // and the array write, which is why the array is one entry shorter than the stage
            // count.
            if (stage == 1)
            {
                mainMenu.btnStage1 = button;
                continue;
            }
            // Make.Ui<SkeletonGraphic> creates a UI object named Lock under the button, with a
            // SkeletonGraphic on it. StageLockAnimation is added to that same object, so the
            // GetComponent two lines down finds exactly that graphic.
            StageLockAnimation stageLock = Make.Ui<SkeletonGraphic>("Lock", button.transform).gameObject.AddComponent<StageLockAnimation>();
            stageLock.stage = stage;
            stageLock.skeletonGraphic = stageLock.GetComponent<SkeletonGraphic>();
            stageLock.randomIdleAnimations = new[] { "shake" };
            locks.lockAnimations[stage - 2] = stageLock;
        }

        // The shop area is a button with no listener. Both of its child state objects are created
        // active.
        AreaShop shop = Make.Button("AreaShop", locks.transform).gameObject.AddComponent<AreaShop>();
        shop.activeState = Make.Ui<RectTransform>("ActiveState", shop.transform).gameObject;
        shop.inActiveState = Make.Ui<RectTransform>("InactiveState", shop.transform).gameObject;
        // The social map objects go under the same Map container, with the stage count passed
        // along.
        SocialPrefabs.Map(locks.transform, GamePlayScene.LevelOfStages.Length);
    }

    // The stage menu: a top bar with the stage as title and a button per level, each with its number and three stars.
    static StageMenu StageMenuPrefab(Transform prefabs)
    {
        StageMenu menu = Make.Ui<StageMenu>("StageMenu", prefabs);
        menu.topBarMenu = TopBar(menu.transform);
        menu.topBarMenu.barTitle = Make.Text("Title", menu.topBarMenu.transform, "");
        menu.unlockedImage = new Sprite { name = "LevelUnlocked" };
        menu.lockedImage = new Sprite { name = "LevelLocked" };
        menu.lockedPressedImage = new Sprite { name = "LevelLockedPressed" };
        menu.starOn = new Sprite { name = "StarOn" };
        menu.starOff = new Sprite { name = "StarOff" };

        // The stage menu always gets exactly ten level buttons. Index i is labelled and named i +
        // 1, giving ButtonLevel1 to ButtonLevel10.
        menu.levelButtons = new LevelButton[10];
        for (int i = 0; i < menu.levelButtons.Length; i++)
        {
            LevelButton level = Make.Button("ButtonLevel" + (i + 1), menu.transform).gameObject.AddComponent<LevelButton>();
            level.title = Make.Text("Title", level.transform, (i + 1).ToString()).gameObject;
            // Each level button gets three star images, Star1 to Star3, as its children.
            level.stars = new Image[3];
            for (int star = 0; star < level.stars.Length; star++)
                level.stars[star] = Make.Ui<Image>("Star" + (star + 1), level.transform);
            menu.levelButtons[i] = level;
        }
        return menu;
    }

    // The equip menu: top bar, the level it starts, the slots it fills from the equipment, and the start button.
    static EquipMenu EquipMenuPrefab(Transform prefabs)
    {
        EquipMenu menu = Make.Ui<EquipMenu>("EquipMenu", prefabs);
        TopBarMenu topBar = TopBar(menu.transform);
        topBar.barTitle = Make.Text("Title", topBar.transform, "");
        // StageMenu assigns its topBarMenu directly, but EquipMenu's is set through reflection,
        // which reaches the field whatever its access level.
        Make.Field(menu, "topBarMenu", topBar);
        // Make.Ui<RectTransform> returns the RectTransform it has just made, because the as-cast
        // succeeds, so LevelNoti is a bare UI object whose only content is the Level text.
        GameObject levelNoti = Make.Ui<RectTransform>("LevelNoti", menu.transform).gameObject;
        Make.Text("Level", levelNoti.transform, "");
        Make.Field(menu, "levelNoti", levelNoti);
        // The slot counts are 3 weapon, 2 explosion and 2 power-up. Each call names its objects
        // from its prefix, for example WeaponSlot1 to WeaponSlot3.
        Make.Field(menu, "weaponSlots", Slots("WeaponSlot", 3, menu.transform));
        Make.Field(menu, "explosionSlots", Slots("ExplosionSlot", 2, menu.transform));
        Make.Field(menu, "powerUpSlots", Slots("PowerUpSlot", 2, menu.transform));
        Make.Field(menu, "firstTimePurchasePanel", FirstTimePurchase(menu.transform, "equip_menu"));
        // The start button sits inside its own StartGame container rather than directly under the
        // menu.
        menu.buttonStartGame = Make.Button("ButtonStartGame", Make.Ui<RectTransform>("StartGame", menu.transform));
        // In Unity UI later siblings draw on top, so the shop's tabs and panels, built after the
        // slots, render over them.
        Shop(menu);
        return menu;
    }

    // The shop part of the equip menu: a tab per kind, each with its list and the detail of the chosen piece (a
    // weapon's with its equip button and special skills).
    static void Shop(EquipMenu menu)
    {
        RectTransform weapons = Make.Ui<RectTransform>("Weapons", menu.transform);
        RectTransform grenades = Make.Ui<RectTransform>("Grenades", menu.transform);
        RectTransform powerUps = Make.Ui<RectTransform>("PowerUps", menu.transform);
        // The tabs come in the order weapons, grenades, power ups, and each is bound to the panel
        // of its kind, so an index into equipTabs matches its panel.
        Make.Field(menu, "equipTabs", new[] { Tab("TabWeapons", "WEAPONS", menu.transform, weapons), Tab("TabGrenades", "GRENADES", menu.transform, grenades), Tab("TabPowerUps", "POWER UPS", menu.transform, powerUps) });

        // The weapon list's template goes into _gridItem, while the grenade and power-up lists put
        // theirs into _listItem. The three list controller types name their template field
        // differently.
        menu.weaponListPanel = ShopList<ListShopWeaponController>("WeaponList", "_gridItem", "Weapon", weapons);
        menu.weaponDetailPanel = ShopDetail<WeaponShopDetail>("WeaponDetail", "Weapon", weapons);
        // Only the weapon detail gets an equip button and a special-skill panel. The grenade and
        // power-up details get only the parts common to every detail panel.
        Button equip = Make.Button("ButtonWeaponEquip", menu.weaponDetailPanel.transform);
        Make.Text("Text", equip.transform, "");
        Make.Field(menu.weaponDetailPanel, "btnEquip", equip);
        WeaponSpecialSkillPanel skills = Make.Ui<WeaponSpecialSkillPanel>("SpecialSkills", menu.weaponDetailPanel.transform);
        // Each skill item is a text whose label is fixed here, with WeaponSpecialSkillItem added
        // to the same object.
        Make.Field(skills, "criticalHit", Make.Text("CriticalHit", skills.transform, "CRITICAL HIT").gameObject.AddComponent<WeaponSpecialSkillItem>());
        Make.Field(skills, "multiEnemies", Make.Text("MultiEnemies", skills.transform, "MULTI ENEMIES").gameObject.AddComponent<WeaponSpecialSkillItem>());
        Make.Field(skills, "radius", Make.Text("Radius", skills.transform, "RADIUS").gameObject.AddComponent<WeaponSpecialSkillItem>());
        Make.Field(menu.weaponDetailPanel, "weaponSpecialSkillPanel", skills);
        Make.Field(menu, "itemListPanel", ShopList<ListShopItemController>("GrenadeList", "_listItem", "Grenade", grenades));
        Make.Field(menu, "itemDetailPanel", ShopDetail<ItemShopDetail>("GrenadeDetail", "Grenade", grenades));
        Make.Field(menu, "powerUpListPanel", ShopList<ListShopPowerUpController>("PowerUpList", "_listItem", "PowerUp", powerUps));
        Make.Field(menu, "powerUpDetailPanel", ShopDetail<PowerUpShopDetail>("PowerUpDetail", "PowerUp", powerUps));
    }

    static EquipTab Tab(string name, string title, Transform menu, RectTransform panel)
    {
        Button button = Make.Button(name, menu);
        // Unity throws when an object is given a tag that is not defined in the project, so the
        // EquipTab tag must exist before this runs.
        button.gameObject.tag = "EquipTab";
        Make.Text("Title", button.transform, title);
        EquipTab tab = button.gameObject.AddComponent<EquipTab>();
        Make.Field(tab, "tabPanel", panel);
        // A click goes straight to the tab's OnTabClick. The tab already holds the panel it was
        // given on the line above.
        button.onClick.AddListener(tab.OnTabClick);
        return tab;
    }

    // A list panel over a grid; the grid makes its items (Weapon1, Weapon2...) from the inactive template.
    static T ShopList<T>(string name, string templateField, string item, Transform panel) where T : Component
    {
        T list = Make.Ui<T>(name, panel);
        Make.Field(list, "_grid", Make.Ui<AddComponent.Grid>("Grid", list.transform));
        // All three lists use a ListWeaponItem template built from a button, including the grenade
        // and power-up lists. Its _background is the button's own Image, the one Make.Button puts
        // on the object.
        ListWeaponItem template = Make.Button(item, list.transform).gameObject.AddComponent<ListWeaponItem>();
        template.gameObject.AddComponent<ListItemName>();
        Make.Field(template, "_image", Make.Ui<Image>("Image", template.transform));
        Make.Field(template, "_background", template.GetComponent<Image>());
        Make.Field(template, "_weaponLevel", Make.Ui<Image>("Level", template.transform));
        // The template is deactivated only after its fields are set, so it never shows itself.
        template.gameObject.SetActive(false);
        // templateField picks the list's field by name, so a name the list type lacks makes
        // Make.Field throw.
        Make.Field(list, templateField, template);
        return list;
    }

    // A detail panel: title, icon, level bar, the upgrade button, and three stats with their bars.
    static T ShopDetail<T>(string name, string kind, Transform panel) where T : Component
    {
        T detail = Make.Ui<T>(name, panel);
        // The field names are the same for every T (weaponTitle, iconImage, weaponLevel,
        // btnUpgrade and the power rows). Every detail type passed in must therefore declare all
        // of them.
        Make.Field(detail, "weaponTitle", Make.Text("Title", detail.transform, ""));
        Make.Field(detail, "iconImage", Make.Ui<Image>("Icon", detail.transform));
        Make.Field(detail, "weaponLevel", Make.Ui<Image>("Level", detail.transform));
        // The button is named from kind, giving ButtonWeaponUpgrade, ButtonGrenadeUpgrade or
        // ButtonPowerUpUpgrade.
        Button upgrade = Make.Button("Button" + kind + "Upgrade", detail.transform);
        Make.Text("Text", upgrade.transform, "");
        Make.Field(detail, "btnUpgrade", upgrade);
        // The loop sets nine fields for i from 1 to 3. Object names differ from field names: for i
        // = 2, field OldPowerLevel2 holds the image named PowerLevel2, and DeltaPowerLevel2 holds
        // the text named Power2.
        for (int i = 1; i <= 3; i++)
        {
            Make.Field(detail, "PowerTitle" + i, Make.Text("PowerTitle" + i, detail.transform, ""));
            Make.Field(detail, "OldPowerLevel" + i, Make.Ui<Image>("PowerLevel" + i, detail.transform));
            Make.Field(detail, "DeltaPowerLevel" + i, Make.Text("Power" + i, detail.transform, ""));
        }
        return detail;
    }

    // The confirm dialog of an unlock or upgrade: what it gives and what it costs.
    static UpgradeDialog UpgradeDialogPrefab(Transform prefabs)
    {
        UpgradeDialog dialog = Make.Ui<UpgradeDialog>("UpgradeDialog", prefabs);
        dialog.dialogTitle = Make.Text("DialogTitle", dialog.transform, "");
        dialog.weaponTitle = Make.Text("Title", dialog.transform, "");
        dialog.weaponIcon = Make.Ui<Image>("Icon", dialog.transform);
        dialog.weaponLevel = Make.Ui<Image>("Level", dialog.transform);
        // Unlike a shop detail, each row here has both an old and a new level image, and the
        // fields are assigned directly rather than by reflection.
        dialog.PowerTitle1 = Make.Text("PowerTitle1", dialog.transform, "");
        dialog.OldPowerLevel1 = Make.Ui<Image>("OldPowerLevel1", dialog.transform);
        dialog.NewPowerLevel1 = Make.Ui<Image>("NewPowerLevel1", dialog.transform);
        dialog.DeltaPowerLevel1 = Make.Text("DeltaPower1", dialog.transform, "");
        dialog.PowerTitle2 = Make.Text("PowerTitle2", dialog.transform, "");
        dialog.OldPowerLevel2 = Make.Ui<Image>("OldPowerLevel2", dialog.transform);
        dialog.NewPowerLevel2 = Make.Ui<Image>("NewPowerLevel2", dialog.transform);
        dialog.DeltaPowerLevel2 = Make.Text("DeltaPower2", dialog.transform, "");
        dialog.PowerTitle3 = Make.Text("PowerTitle3", dialog.transform, "");
        dialog.OldPowerLevel3 = Make.Ui<Image>("OldPowerLevel3", dialog.transform);
        dialog.NewPowerLevel3 = Make.Ui<Image>("NewPowerLevel3", dialog.transform);
        dialog.DeltaPowerLevel3 = Make.Text("DeltaPower3", dialog.transform, "");
        // Gold and Ruby are stored as containers. Each holds an Amount text that is not kept on
        // the dialog.
        dialog.Gold = Make.Ui<RectTransform>("Gold", dialog.transform).gameObject;
        Make.Text("Amount", dialog.Gold.transform, "");
        dialog.Ruby = Make.Ui<RectTransform>("Ruby", dialog.transform).gameObject;
        Make.Text("Amount", dialog.Ruby.transform, "");
        // The confirm button gets a text child; the cancel button gets none.
        dialog.btnOK = Make.Button("ButtonConfirm", dialog.transform);
        Make.Text("Text", dialog.btnOK.transform, "");
        dialog.btnClose = Make.Button("ButtonCancel", dialog.transform);
        return dialog;
    }

    static DialogMenu DialogMenuPrefab(Transform prefabs)
    {
        DialogMenu dialog = Make.Ui<DialogMenu>("DialogMenu", prefabs);
        dialog.txtTitle = Make.Text("Title", dialog.transform, "");
        dialog.txtMessage = Make.Text("Message", dialog.transform, "");
        dialog.btnOK = Make.Button("ButtonOK", dialog.transform);
        dialog.btnClose = Make.Button("ButtonClose", dialog.transform);
        return dialog;
    }

    static EquipSlot[] Slots(string name, int count, Transform menu)
    {
        EquipSlot[] slots = new EquipSlot[count];
        for (int i = 0; i < count; i++)
        {
            // Each slot is an Image object named prefix plus number, with EquipSlot added. Its
            // icon is the Image of a child button, so "WeaponSlot" with a count of 3 gives
            // WeaponSlot1 to WeaponSlot3 holding ButtonWeaponSlot1 to ButtonWeaponSlot3. A count
            // of zero returns an empty array.
            EquipSlot slot = Make.Ui<Image>(name + (i + 1), menu).gameObject.AddComponent<EquipSlot>();
            slot.icon = Make.Button("Button" + name + (i + 1), slot.transform).image;
            slot.message = Make.Text("Message", slot.transform, "");
            slots[i] = slot;
        }
        return slots;
    }

    // The spawner lives on across scenes, so its pool prefab lives under it.
    public static void Spawner()
    {
        SpawnerManager spawner = Make.Add<SpawnerManager>("SpawnerManager");
        // A second inactive root, separate from Build's, makes the pool object inactive from
        // creation. Passing false to SetParent keeps the root's local transform as it is.
        Transform prefabs = Prefabs();
        prefabs.SetParent(spawner.transform, false);
        spawner.ObjectPoolMain = Make.Add<ObjectPool>("ObjectPool", prefabs).gameObject;
    }

    // The equipment: the store that unlocks the starting gear, the manager that builds it for the level, and an
    // upgrader per piece.
    static void Equipments(Transform prefabs)
    {
        // The Equipments object is active and at the scene root, so the store, the manager and the
        // upgraders run in the scene. The grenade and gun prefabs they point at stay under the
        // inactive root.
        GameObject equipments = new GameObject("Equipments");
        equipments.AddComponent<EquipmentsStore>();
        PlayerEquipmentsManager manager = equipments.AddComponent<PlayerEquipmentsManager>();
        manager.normalGrenadePrefab = Grenade<GrenadeNormal>("NormalGrenade", prefabs);
        manager.fireGrenadePrefab = Grenade<GrenadeMolotov>("FireGrenade", prefabs);
        manager.iceGrenadePrefab = Grenade<GrenadeFreeze>("IceGrenade", prefabs);

        // M4A1 and AK47 are set up by hand with prefabs from LevelPrefabs, where the guns below
        // use Weapon<T> with WeaponPrefabs. M4A1 sets no costToUnlock, so it keeps the upgrader's
        // default.
        M4A1Upgrader m4a1 = Make.Add<M4A1Upgrader>("M4A1", equipments.transform);
        m4a1.title = "M4A1";
        m4a1.type = WEAPON_TYPE.M4A1;
        m4a1.displaySpritesList = Sprites("M4A1");
        m4a1.weaponPrefab = LevelPrefabs.M4A1(prefabs);
        m4a1.baseFirerate = 0.2f;
        m4a1.baseAmmoInClip = 20;
        m4a1.baseCost.gold = 500;
        AK47Upgrader ak47 = Make.Add<AK47Upgrader>("AK47", equipments.transform);
        ak47.title = "AK47";
        ak47.type = WEAPON_TYPE.AK47;
        ak47.displaySpritesList = Sprites("AK47");
        ak47.weaponPrefab = LevelPrefabs.M4A1(prefabs);
        ak47.weaponPrefab.name = "AK47";
        ak47.baseFirerate = 0.15f;
        ak47.baseAmmoInClip = 30;
        // AK47's unlock price and first upgrade cost differ (1500 and 2000). The guns from
        // Weapon<T> use one value for both.
        ak47.costToUnlock.gold = 1500;
        ak47.baseCost.gold = 2000;
        // Weapon<T> returns the upgrader, so each gun's extra setting is applied to its result:
        // base damage 30 for the flame gun, 3 child blades for the blade gun, the radius flag for
        // the rocket and the multi-enemies flag for the minigun.
        Weapon<FlameGunUpgrader>("FlameGun", "FLAME GUN", WEAPON_TYPE.FLAMEGUN, 0.1f, 60, 3000, equipments.transform).baseDamage = 30f;
        Weapon<BladeGunUpgrader>("BladeGun", "BLADE GUN", WEAPON_TYPE.BLADEGUN, 0.8f, 8, 4000, equipments.transform).baseChildBladeCreated = 3f;
        Weapon<ShotGunUpgrader>("ShotGun", "SHOTGUN", WEAPON_TYPE.SHOTGUN, 0.7f, 8, 5000, equipments.transform);
        Weapon<ChainsawUpgrader>("Chainsaw", "CHAINSAW", WEAPON_TYPE.CHAINSAW, 0.2f, 40, 6000, equipments.transform);
        Weapon<RocketLaucherUpgrader>("Rocket", "ROCKET LAUNCHER", WEAPON_TYPE.ROCKET, 1f, 4, 7000, equipments.transform).isRadiusAbility = true;
        Weapon<MiniGunUpgrader>("MiniGun", "MINIGUN", WEAPON_TYPE.MINIGUN, 0.08f, 100, 8000, equipments.transform).isMultiEnemiesAbility = true;

        // The grenade upgraders hold no prefab; the grenade prefabs are on the manager above. The
        // normal grenade sets no unlock price.
        NormalGrenadeUpgrader normal = Make.Add<NormalGrenadeUpgrader>("NormalGrenade", equipments.transform);
        normal.title = "GRENADE";
        normal.type = ITEM_TYPE.NORMAL_GRENADE;
        normal.displaySpritesList = Sprites("NormalGrenade");
        normal.baseCost.gold = 300;
        FireGrenadeUpgrader fire = Make.Add<FireGrenadeUpgrader>("FireGrenade", equipments.transform);
        fire.title = "FIRE GRENADE";
        fire.type = ITEM_TYPE.FIRE_GRENADE;
        fire.displaySpritesList = Sprites("FireGrenade");
        fire.costToUnlock.gold = 1000;
        fire.baseCost.gold = 500;
        IceGrenadeUpgrader ice = Make.Add<IceGrenadeUpgrader>("IceGrenade", equipments.transform);
        ice.title = "ICE GRENADE";
        ice.type = ITEM_TYPE.ICE_GRENADE;
        ice.displaySpritesList = Sprites("IceGrenade");
        ice.costToUnlock.gold = 1200;
        ice.baseCost.gold = 600;

        // Health and shield set no price and no display sprites here.
        HealthUpgrader health = Make.Add<HealthUpgrader>("Health", equipments.transform);
        health.title = "HEALTH";
        health.type = ATTRIBUTE_TYPE.HEALTH;
        health.baseHealth = 100f;
        ShieldUpgrader shield = Make.Add<ShieldUpgrader>("Shield", equipments.transform);
        shield.title = "SHIELD";
        shield.type = ATTRIBUTE_TYPE.SHIELD;

        BarrierUpgrader barrier = Make.Add<BarrierUpgrader>("Barrier", equipments.transform);
        barrier.title = "BARRIER";
        barrier.type = BONUS_ATTRIBUTE_TYPE.BARRIER_DEFAULT;
        barrier.baseBonusAttributes = new BaseBonusAttributeInfor { uniqueType = POWER_UP_UNIQUE.BARRIER, bonusShield = 100f };
        // Each barrier level points at a persistent object from Barrier. Building this scene again
        // finds that object by name instead of making another.
        barrier.barrierLevelInfors = new[] { new BarrierLevelInfor { barrierPrefab = Barrier("BarrierDefault") } };
        barrier.displaySpritesList = Sprites("Barrier");
        // The stone barrier is a second BarrierUpgrader, told apart by its type. It has double the
        // shield (200 against 100) and an unlock price of 1000.
        BarrierUpgrader stone = Make.Add<BarrierUpgrader>("BarrierStone", equipments.transform);
        stone.title = "STONE BARRIER";
        stone.type = BONUS_ATTRIBUTE_TYPE.BARRIER_STONE;
        stone.baseBonusAttributes = new BaseBonusAttributeInfor { uniqueType = POWER_UP_UNIQUE.BARRIER, bonusShield = 200f };
        stone.barrierLevelInfors = new[] { new BarrierLevelInfor { barrierPrefab = Barrier("BarrierStone") } };
        stone.displaySpritesList = Sprites("BarrierStone");
        stone.costToUnlock.gold = 1000;

        FlashLightUpgrader flashLight = Make.Add<FlashLightUpgrader>("FlashLight", equipments.transform);
        flashLight.title = "FLASH LIGHT";
        flashLight.type = BONUS_ATTRIBUTE_TYPE.FLASH_LIGHT;
        // The flash light gets an empty sprite array instead of the one-entry list that Sprites
        // returns.
        flashLight.displaySpritesList = new DisplaySprites[0];
        NightVisionUpgrader nightVision = Make.Add<NightVisionUpgrader>("NightVision", equipments.transform);
        nightVision.title = "NIGHT VISION";
        nightVision.type = BONUS_ATTRIBUTE_TYPE.NIGHT_VISION;
        nightVision.displaySpritesList = Sprites("NightVision");
        nightVision.costToUnlock.gold = 2000;
        nightVision.baseCost.gold = 1000;
        ThemePrefabs.Equipments(equipments.transform);
    }

    // A gun's upgrader: its prefab (WeaponPrefabs), its fire rate and clip, its price to unlock and first upgrade.
    static T Weapon<T>(string name, string title, WEAPON_TYPE type, float fireRate, int ammoInClip, int gold, Transform equipments) where T : BaseWeaponUpgrader<BaseWeaponInfor>
    {
        T weapon = Make.Add<T>(name, equipments);
        weapon.title = title;
        weapon.type = type;
        weapon.displaySpritesList = Sprites(name);
        // One name string names the object, its display sprite and the prefab lookup.
        weapon.weaponPrefab = WeaponPrefabs.Get(name);
        weapon.baseFirerate = fireRate;
        weapon.baseAmmoInClip = ammoInClip;
        // One gold value is both the unlock price and the first upgrade cost, so ShotGun's 5000
        // sets both to 5000.
        weapon.costToUnlock.gold = gold;
        weapon.baseCost.gold = gold;
        return weapon;
    }

    // A grenade (its mover comes with it) that hits the zombies in its radius where it lands.
    static GameObject Grenade<T>(string name, Transform prefabs) where T : BaseGrenade
    {
        T grenade = Make.Add<T>(name, prefabs);
        // The mask has a single bit set, for the zombie layer. If ZombieLayer were 9, the mask
        // would be 1 << 9 = 512.
        grenade.layerMaskCollider = 1 << LevelPrefabs.ZombieLayer;
        return grenade.gameObject;
    }

    // The barrier the player wears in a level is an asset, not a scene object: it lives on across scenes under an
    // inactive root, made once per run.
    static Transform assets;

    public static GameObject Barrier(string name)
    {
        // The static field keeps the root across scene loads. Unity's == also reports a destroyed
        // object as null, in which case a new root is made and marked DontDestroyOnLoad.
        if (assets == null)
        {
            assets = Prefabs();
            Object.DontDestroyOnLoad(assets.gameObject);
        }
        // Find matches a direct child by name, so two calls with the same name return the same
        // object and each barrier is made only once.
        Transform asset = assets.Find(name);
        if (asset != null)
            return asset.gameObject;
        // A new barrier is a SpriteRenderer object with an Animator, placed under the persistent
        // root.
        SpriteRenderer barrier = Make.Add<SpriteRenderer>(name, assets);
        barrier.gameObject.AddComponent<Animator>();
        return barrier.gameObject;
    }

    static DisplaySprites[] Sprites(string name)
    {
        // Returns a single entry whose equip sprite carries the piece's name.
        return new[] { new DisplaySprites { equipSprite = new Sprite { name = name } } };
    }
}
