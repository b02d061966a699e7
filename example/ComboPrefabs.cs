// Combo mode: the main menu's button that starts it, and what a combo level holds besides a game-play level: the
// combo levels (goal, gold reward, waves, loadout), the combo counter with its countdown bar and target avatar, the
// success and fail animations, the equipment the loadout is built from, the missiles the goal calls down, the dialog
// of the goal and loadout, and the combo victory menu.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class ComboPrefabs
{
    // Each combo level: its goal, its gold reward and the zombies of its one wave.
    static readonly int[][] Levels = { new[] { 5, 500, 8 }, new[] { 8, 800, 12 } };

    // The main menu's button into combo mode.
    public static void Button(MainMenu mainMenu)
    {
        Make.Button("ButtonComboMode", mainMenu.transform, mainMenu.OnComboModeButtonClick);
    }

    // The controller and the loadout's builder come first, so that they start before the player and the manager.
    public static ComboModeController Controller()
    {
        PlayerEquipmentsManager manager = Make.Add<PlayerEquipmentsManager>("ComboEquipments");
        manager.isTesting = true;
        Make.Add<EquipWeaponTest>("EquipWeaponTest");
        return Make.Canvas<ComboModeController>("ComboMode");
    }

    public static void Build(ComboModeController combo)
    {
        Transform prefabs = MainMenuScene.Prefabs();
        Equipments(Object.FindObjectOfType<PlayerEquipmentsManager>(), prefabs);
        GameObject zombie = LevelPrefabs.Zombie(prefabs);
        combo.ComboModeDataGroup = new ComboModeDataGroup();
        for (int i = 0; i < Levels.Length; i++)
        {
            LevelDesign design = new LevelDesign { index = i + 1, enemyWave = Wave("ComboWave" + (i + 1), prefabs, Levels[i][2], zombie) };
            design.background = new GameObject("ComboBackground" + (i + 1));
            design.background.transform.SetParent(prefabs, false);
            ComboModeWeapons weapons = new ComboModeWeapons
            {
                weaponTestingForms = new[] { new WeaponTestingForm { IsActive = true, Level = i, type = WEAPON_TYPE.M4A1 } },
                itemTestingForms = new GrenadeTestingForm[0],
                attributeTestingForms = new AttributeTestingForm[0],
                bonusAttributeTestingForms = new[] { new BonusAttributeTestingForm { IsActive = true, type = BONUS_ATTRIBUTE_TYPE.BARRIER_DEFAULT } },
                itemVisionTestingForms = new EnergyTestingForm[0],
            };
            combo.ComboModeDataGroup.Add(new ComboModeData { Goal = Levels[i][0], TotalGold = Levels[i][1], levelDesign = design, weapons = weapons });
        }

        combo.panelCombo = Make.Ui<RectTransform>("PanelCombo", combo.transform).gameObject;
        combo.textCombo = Make.Text("TextCombo", combo.panelCombo.transform, "");
        combo.countDownBar = Make.Ui<Image>("CountDown", combo.panelCombo.transform);
        combo.avatar = Make.Ui<Image>("Avatar", Make.Ui<Image>("Target", combo.panelCombo.transform).transform);
        combo.avatars = new List<Sprite> { new Sprite { name = "Dog" }, new Sprite { name = "Bat" }, new Sprite { name = "Bomber" } };
        combo.animationSuccess = Make.Ui<Animator>("AnimationSuccess", combo.transform).gameObject;
        combo.animationSuccess.SetActive(false);
        combo.animationFail = Make.Ui<Animator>("AnimationFail", combo.transform).gameObject;
        combo.animationFail.SetActive(false);

        Missiles(prefabs);
        MenuManager menus = Object.FindObjectOfType<MenuManager>();
        menus.dialogPrefabs.Add(Informations(prefabs));
        menus.menuPrefabs.Add(Victory(prefabs));
    }

    // A combo level's one wave: its zombies close one after another down the path, each in sight as it comes.
    static GameObject Wave(string name, Transform prefabs, int zombies, GameObject zombie)
    {
        WaveRoot root = Make.Add<WaveRoot>(name, prefabs);
        root.totalGoldRange = new Vector2(100f, 150f);
        DOTweenPath path = Make.Add<DOTweenPath>("Path", root.transform);
        path.transform.position = new Vector3(0f, 4.5f, 0f);
        path.wps.Add(new Vector3(0f, -3f, 0f));
        ZombieWave wave = Make.Add<ZombieWave>("Wave1", root.transform);
        wave.defaultPaths = new[] { path };
        wave.intervalDelayNextWave = 1f;
        wave.subWaves = new[] { new SubWave { durationAZombieEveryPath = 0.5f, intervalDelayZombieEveryPath = 0.3f, zombieNumber = new ZombieCreatingNumber { zombiePrefab = zombie, zombieNumber = zombies } } };
        root.waves = new[] { wave.gameObject };
        return root.gameObject;
    }

    // The equipment the loadout is built from: the M4A1 at the levels the combo levels give it, and the barrier.
    static void Equipments(PlayerEquipmentsManager manager, Transform prefabs)
    {
        M4A1Upgrader m4a1 = Make.Add<M4A1Upgrader>("M4A1", manager.transform);
        m4a1.title = "M4A1";
        m4a1.type = WEAPON_TYPE.M4A1;
        m4a1.displaySpritesList = new[] { new DisplaySprites { equipSprite = new Sprite { name = "M4A1" } } };
        m4a1.weaponPrefab = LevelPrefabs.M4A1(prefabs);
        m4a1.baseFirerate = 0.2f;
        m4a1.baseAmmoInClip = 20;
        BarrierUpgrader barrier = Make.Add<BarrierUpgrader>("Barrier", manager.transform);
        barrier.type = BONUS_ATTRIBUTE_TYPE.BARRIER_DEFAULT;
        barrier.baseBonusAttributes = new BaseBonusAttributeInfor { uniqueType = POWER_UP_UNIQUE.BARRIER };
        barrier.displaySpritesList = new DisplaySprites[0];
        barrier.barrierLevelInfors = new[] { new BarrierLevelInfor { barrierPrefab = MainMenuScene.Barrier("BarrierDefault") } };
    }

    // The missiles the goal calls down on the field, unless the level already has them.
    static void Missiles(Transform prefabs)
    {
        if (Object.FindObjectOfType<MissileSupportController>() != null)
            return;
        GrenadeMissileSupport missile = Make.Add<GrenadeMissileSupport>("Missile", prefabs);
        missile.layerMaskCollider = 1 << LevelPrefabs.ZombieLayer;
        missile.soundExplosion = new AudioClipExtend { clip = new AudioClip("MissileExplosion") };
        Make.Add<MissileSupportController>("MissileSupportController").missilePrefab = missile.gameObject;
    }

    // The dialog at the start: the loadout's guns, the goal and the gold reward, and its close button.
    static PopupComboInformations Informations(Transform prefabs)
    {
        PopupComboInformations popup = Make.Ui<PopupComboInformations>("PopupComboInformations", prefabs);
        popup.scrollWeapons = Make.Ui<RectTransform>("Weapons", popup.transform);
        popup.weaponItemPrefab = Make.Ui<Image>("WeaponItem", prefabs).gameObject;
        popup.textComboGoal = Make.Text("Goal", popup.transform, "");
        popup.txtGold = Make.Text("Gold", popup.transform, "");
        popup.buttonClosePanelInfor = Make.Button("ButtonClosePanelInfor", popup.transform);
        return popup;
    }

    // The combo victory menu: the gold and rubies paid, and the button to the main menu.
    static ComboVictoryMenu Victory(Transform prefabs)
    {
        ComboVictoryMenu victory = Make.Ui<ComboVictoryMenu>("ComboVictoryMenu", prefabs);
        victory.btnMenu = Make.Button("ButtonMenu", victory.transform);
        victory.txtGold = Make.Counter("Gold", victory.transform);
        victory.txtRuby = Make.Counter("Ruby", victory.transform);
        return victory;
    }
}
