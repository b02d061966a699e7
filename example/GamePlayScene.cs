// The GamePlay scene: a level. The level controller holds the design of every stage and level (a background per
// stage, waves per level: stage 1 levels 1-3 with zombies, the others empty) and loads the one the equip menu passed
// on; the game-play menu the wave reports to, with the gun buttons, grenade slots, reload button, HUD, gauntlet
// button and quest notification (QuestPrefabs); the level's end menus and drops (LevelPrefabs); the bank and the
// notice that a lack of rubies opens (BankPrefabs, CinemaPrefabs), with the daily bonus of the bank's free-ruby button;
// the player who arms himself with what the equip menu built, and the level's manager who puts the guns in his hands;
// the camera, the screen a tap fires on, and the ads the manager reads at load.
using UnityEngine;
using UnityEngine.UI;

public static class GamePlayScene
{
    // Levels in each stage, as GameConfig counts them.
    public static readonly int[] LevelOfStages = { 10, 10, 10, 10, 10 };

    public static void Build()
    {
        Build(1);
    }

    // From level 0 on, the intro level of a first run, which the Tutorial scene plays, is there too.
    public static void Build(int firstLevel)
    {
        Finder finder = Make.Add<Finder>("Finder");
        SocialPrefabs.Finder(finder);
        Make.Add<RemoteSettingsConfig>("RemoteSettingsConfig");
        MenuManager menus = Make.Canvas<MenuManager>("Menus");
        GamePlayMenu menu = Make.Ui<GamePlayMenu>("GamePlayMenu", menus.transform);
        menu.uiBossHealthbar = Make.Ui<CanvasGroup>("BossHealthBar", menu.transform).gameObject.AddComponent<UIBossHealthBar>();
        menu.buttonUseMissile = Make.Button("ButtonUseMissile", menu.transform);
        menu.imageIconButtonUseMissile = Make.Ui<Image>("Icon", menu.buttonUseMissile.transform);
        Make.Button("ButtonReload", menu.transform, menu.ReloadCurrentWeapon);
        Gear(menu.transform);
        QuestPrefabs.GamePlay(menu.transform);

        Transform prefabs = MainMenuScene.Prefabs();
        menus.dialogPrefabs.Add(ReadyPrefab(prefabs));
        LevelPrefabs.Menus(menus, prefabs);
        PausePrefabs.Build(menus, menu, prefabs);
        VictoryPrefabs.Build(menus, prefabs);
        BankPrefabs.Add(menus, prefabs);
        menus.dialogPrefabs.Add(DailyBonusPrefab.Build(prefabs));
        menus.dialogPrefabs.Add(CinemaPrefabs.NotificationPrefab(prefabs));
        Player(finder, prefabs);
        TutorialPrefabs.InGame(finder.TutorialManager, menu.buttonUseMissile);
        LevelPrefabs.Hud(finder, menu);
        ThemePrefabs.Build(finder, menu, prefabs);
        finder.gamePlayerManager.coinPrefab = LevelPrefabs.Coin(prefabs);
        LevelPrefabs.Drops(prefabs);
        BossPrefabs.Build(finder, menu, prefabs);
        GameObject zombie = LevelPrefabs.Zombie(prefabs);
        GameLevelController levels = Make.Add<GameLevelController>("GameLevelController");
        levels.stageDesigns = new StageDesign[LevelOfStages.Length];
        for (int stage = 1; stage <= LevelOfStages.Length; stage++)
        {
            StageDesign design = new StageDesign { index = stage, levelDesigns = new LevelDesign[LevelOfStages[stage - 1] + 1 - firstLevel] };
            design.defaultBackground = new GameObject("BackgroundStage" + stage);
            design.defaultBackground.transform.SetParent(prefabs, false);
            for (int level = firstLevel; level <= LevelOfStages[stage - 1]; level++)
            {
                WaveRoot wave = LevelPrefabs.Waves("WaveStage" + stage + "Level" + level, prefabs, stage, level, zombie);
                BossPrefabs.Spawner(wave, prefabs, stage, level);
                design.levelDesigns[level - firstLevel] = new LevelDesign { index = level, enemyWave = wave.gameObject };
            }
            levels.stageDesigns[stage - 1] = design;
        }

        LoadingScene.Door("closed");
    }

    // A button per gun the player can carry and a slot per grenade kind the equipment manager builds (normal, fire,
    // ice), each shown only when there is one to hold.
    static void Gear(Transform menu)
    {
        InGameWeaponList guns = Make.Ui<InGameWeaponList>("Weapons", menu);
        guns.weaponButtons = new Button[3];
        for (int i = 0; i < guns.weaponButtons.Length; i++)
            guns.weaponButtons[i] = Make.Button("ButtonWeapon" + (i + 1), guns.transform);
        InGameItemList items = Make.Ui<InGameItemList>("Grenades", menu);
        items.itemSlots = new InGameItemSlot[3];
        for (int i = 0; i < items.itemSlots.Length; i++)
        {
            // The slot's own image takes the finger (bottom right of the screen); its icon and cover let it through.
            InGameItemSlot slot = Make.Ui<Image>("GrenadeSlot" + (i + 1), items.transform).gameObject.AddComponent<InGameItemSlot>();
            slot.transform.localPosition = new Vector3(840f, -380f + 140f * i, 0f);
            slot.icon = Make.Ui<Image>("Icon", slot.transform);
            slot.icon.raycastTarget = false;
            slot.recuperateCover = Make.Ui<Image>("Cover", slot.transform);
            slot.recuperateCover.raycastTarget = false;
            items.itemSlots[i] = slot;
        }
    }

    // The player (the pivot that turns, the gun in hand on it, the barrier), the manager with its revive values, the
    // camera, the ads, the grenade marker, and the screen a tap picks with its edges.
    static void Player(Finder finder, Transform prefabs)
    {
        Camera camera = Make.Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<Kino.AnalogGlitch>();
        camera.gameObject.AddComponent<BWEffect>();
        finder.adsController = CinemaPrefabs.Ads(prefabs);
        finder.TutorialManager = Make.Add<TutorialManager>("TutorialManager");
        finder.TutorialManager.tutChains = new TutChain[0];

        PlayerController player = Make.Add<Animator>("Player").gameObject.AddComponent<PlayerController>();
        Transform pivot = Make.Add<Transform>("Pivot", player.transform);
        player.playerBarrier = Make.Add<PlayerBarrier>("Barrier", player.transform);
        finder.playerController = player;
        finder.gamePlayerManager = Make.Add<GamePlayManager>("GamePlayManager");
        finder.gamePlayerManager.gunPosition = Make.Add<Transform>("Gun", pivot);
        finder.gamePlayerManager.intervalRevivingClock = 5;
        finder.gamePlayerManager.reviveRubys = 10;
        finder.gamePlayerManager.bonusReviveHealth = 50f;
        finder.gamePlayerManager.reviveAmmoClipPercent = 0.5f;
        player.transform.position = new Vector3(0f, -4f, 0f);
        GrenadeIndicator indicator = Make.Add<GrenadeIndicator>("GrenadeIndicator");
        indicator.indicator = Make.Add<SpriteRenderer>("Circle", indicator.transform).gameObject;
        indicator.indicator.SetActive(false);
        // The screen behind the enemies, which a tap that fires picks.
        Make.Add<BoxCollider2D>("ScreenTouch").size = new Vector2(18f, 10f);
        LevelPrefabs.Bounds();
    }

    // The count-down before the level starts: three numbers, then the "go" it plays, each with its sound.
    static NotificationReadyGame ReadyPrefab(Transform prefabs)
    {
        NotificationReadyGame ready = Make.Ui<CanvasGroup>("NotificationReady", prefabs).gameObject.AddComponent<NotificationReadyGame>();
        ready.gameObject.AddComponent<Animator>();
        ready.imageTextNotification = Make.Ui<Image>("Number", ready.transform);
        ready.imageTextNumbers = new[] { new Sprite { name = "1" }, new Sprite { name = "2" }, new Sprite { name = "3" } };
        ready.readySounds = new AudioClipExtend[4];
        for (int i = 0; i < ready.readySounds.Length; i++)
            ready.readySounds[i] = new AudioClipExtend { clip = new AudioClip("Ready" + i) };
        return ready;
    }
}
