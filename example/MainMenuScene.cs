// The MainMenu scene: the main menu and its map under the menu manager, the stage and equip menu prefabs, the
// equipment the equip menu reads, the handler of what the last scene passed on, the door.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class MainMenuScene
{
    public static void Build()
    {
        Make.Add<OneTracker>("OneTracker");
        MenuManager menus = Make.Canvas<MenuManager>("Menus");

        MainMenu mainMenu = Make.Ui<MainMenu>("MainMenu", menus.transform);
        Map(mainMenu);
        mainMenu.topBarMenu = TopBar(mainMenu.transform);
        Make.Field(mainMenu, "firstTimePurchasePanel", FirstTimePurchase(mainMenu.transform, "main_menu"));

        Transform prefabs = Prefabs();
        menus.menuPrefabs.Add(StageMenuPrefab(prefabs));
        menus.menuPrefabs.Add(EquipMenuPrefab(prefabs));
        Spawner();
        Equipments(prefabs);

        Make.Add<MainMenuIntentHandler>("IntentHandler");
        LoadingScene.Door("closed");
    }

    // A menu's top bar: settings or back on the left, the gold and ruby balances.
    public static TopBarMenu TopBar(Transform menu)
    {
        TopBarMenu bar = Make.Ui<TopBarMenu>("TopBar", menu);
        bar.buttonLeft = Make.Button("ButtonLeft", bar.transform);
        bar.buttonGold = Make.Button("ButtonGold", bar.transform);
        Make.Text("Gold", bar.buttonGold.transform, "");
        bar.buttonRuby = Make.Button("ButtonRuby", bar.transform);
        Make.Text("Ruby", bar.buttonRuby.transform, "");
        return bar;
    }

    // Prefabs go under this inactive root: they wake only as the copies the code instantiates.
    public static Transform Prefabs()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        return prefabs.transform;
    }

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
        RandomPlayLockStageAnimations locks = Make.Ui<RandomPlayLockStageAnimations>("Map", mainMenu.transform);
        locks.intervalRange = new Vector2(3f, 6f);
        locks.lockAnimations = new StageLockAnimation[GamePlayScene.LevelOfStages.Length - 1];
        for (int stage = 1; stage <= GamePlayScene.LevelOfStages.Length; stage++)
        {
            int s = stage;
            Button button = Make.Button("ButtonStage" + stage, locks.transform, () => mainMenu.OnStageButtonClick(s));
            if (stage == 1)
                continue;
            StageLockAnimation stageLock = Make.Ui<SkeletonGraphic>("Lock", button.transform).gameObject.AddComponent<StageLockAnimation>();
            stageLock.stage = stage;
            stageLock.skeletonGraphic = stageLock.GetComponent<SkeletonGraphic>();
            stageLock.randomIdleAnimations = new[] { "shake" };
            locks.lockAnimations[stage - 2] = stageLock;
        }

        AreaShop shop = Make.Button("AreaShop", locks.transform).gameObject.AddComponent<AreaShop>();
        shop.activeState = Make.Ui<RectTransform>("ActiveState", shop.transform).gameObject;
        shop.inActiveState = Make.Ui<RectTransform>("InactiveState", shop.transform).gameObject;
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

        menu.levelButtons = new LevelButton[10];
        for (int i = 0; i < menu.levelButtons.Length; i++)
        {
            LevelButton level = Make.Button("ButtonLevel" + (i + 1), menu.transform).gameObject.AddComponent<LevelButton>();
            level.title = Make.Text("Title", level.transform, (i + 1).ToString()).gameObject;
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
        Make.Field(menu, "topBarMenu", topBar);
        GameObject levelNoti = Make.Ui<RectTransform>("LevelNoti", menu.transform).gameObject;
        Make.Text("Level", levelNoti.transform, "");
        Make.Field(menu, "levelNoti", levelNoti);
        Make.Field(menu, "weaponSlots", Slots("WeaponSlot", 3, menu.transform));
        Make.Field(menu, "explosionSlots", Slots("ExplosionSlot", 2, menu.transform));
        Make.Field(menu, "powerUpSlots", Slots("PowerUpSlot", 2, menu.transform));
        Make.Field(menu, "firstTimePurchasePanel", FirstTimePurchase(menu.transform, "equip_menu"));
        menu.buttonStartGame = Make.Button("ButtonStartGame", Make.Ui<RectTransform>("StartGame", menu.transform));
        return menu;
    }

    static EquipSlot[] Slots(string name, int count, Transform menu)
    {
        EquipSlot[] slots = new EquipSlot[count];
        for (int i = 0; i < count; i++)
        {
            EquipSlot slot = Make.Ui<Image>(name + (i + 1), menu).gameObject.AddComponent<EquipSlot>();
            slot.icon = Make.Button("Icon", slot.transform).image;
            slot.message = Make.Text("Message", slot.transform, "");
            slots[i] = slot;
        }
        return slots;
    }

    // The spawner lives on across scenes, so its pool prefab lives under it.
    static void Spawner()
    {
        SpawnerManager spawner = Make.Add<SpawnerManager>("SpawnerManager");
        Transform prefabs = Prefabs();
        prefabs.SetParent(spawner.transform, false);
        spawner.ObjectPoolMain = Make.Add<ObjectPool>("ObjectPool", prefabs).gameObject;
    }

    // The equipment: the store that unlocks the starting gear, the manager that builds it for the level, and an
    // upgrader per piece.
    static void Equipments(Transform prefabs)
    {
        GameObject equipments = new GameObject("Equipments");
        equipments.AddComponent<EquipmentsStore>();
        PlayerEquipmentsManager manager = equipments.AddComponent<PlayerEquipmentsManager>();
        manager.normalGrenadePrefab = Make.Add<GrenadeNormal>("NormalGrenade", prefabs).gameObject;

        M4A1Upgrader m4a1 = Make.Add<M4A1Upgrader>("M4A1", equipments.transform);
        m4a1.title = "M4A1";
        m4a1.type = WEAPON_TYPE.M4A1;
        m4a1.displaySpritesList = Sprites("M4A1");
        m4a1.weaponPrefab = Make.Add<BaseWeapon>("M4A1", prefabs).gameObject;

        NormalGrenadeUpgrader normal = Make.Add<NormalGrenadeUpgrader>("NormalGrenade", equipments.transform);
        normal.title = "GRENADE";
        normal.type = ITEM_TYPE.NORMAL_GRENADE;
        normal.displaySpritesList = Sprites("NormalGrenade");
        FireGrenadeUpgrader fire = Make.Add<FireGrenadeUpgrader>("FireGrenade", equipments.transform);
        fire.title = "FIRE GRENADE";
        fire.type = ITEM_TYPE.FIRE_GRENADE;
        fire.displaySpritesList = Sprites("FireGrenade");
        IceGrenadeUpgrader ice = Make.Add<IceGrenadeUpgrader>("IceGrenade", equipments.transform);
        ice.title = "ICE GRENADE";
        ice.type = ITEM_TYPE.ICE_GRENADE;
        ice.displaySpritesList = Sprites("IceGrenade");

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
        barrier.baseBonusAttributes = new BaseBonusAttributeInfor { bonusShield = 100f };
        barrier.barrierLevelInfors = new BarrierLevelInfor[0];
        barrier.displaySpritesList = Sprites("Barrier");

        FlashLightUpgrader flashLight = Make.Add<FlashLightUpgrader>("FlashLight", equipments.transform);
        flashLight.title = "FLASH LIGHT";
        flashLight.type = BONUS_ATTRIBUTE_TYPE.FLASH_LIGHT;
        flashLight.displaySpritesList = new DisplaySprites[0];
    }

    static DisplaySprites[] Sprites(string name)
    {
        return new[] { new DisplaySprites { equipSprite = new Sprite { name = name } } };
    }
}
