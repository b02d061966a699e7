// Power-ups, items and themes in a level: the themes of stage 1 levels 4-5 and stage 2 levels 1-9 (a dark level, a
// level with a new enemy, fog, snow), the environment manager with the lights of the dark and the fog and snow it
// spawns, the vision item that runs on energy with its bar and on/off button, the intros before play (the theme's
// dialog, the new enemy's panel), the energy shield and HP regeneration on the player, and the missile support; in the
// main menu's equipment, the energy shield power-up and the fire the fire grenade leaves.
using UnityEngine;
using UnityEngine.UI;

public static class ThemePrefabs
{
    // Zombies in each wave and the theme of each level held here; a new enemy is introduced in stage 1 level 5.
    static readonly int[][] Stage1 = { new[] { 4, 5 }, new[] { 5, 6 } };
    static readonly EnvironmentType[] Stage1Themes = { EnvironmentType.Darkest, EnvironmentType.Normal };
    static readonly EnvironmentType[] Stage2Themes = { EnvironmentType.Fog, EnvironmentType.Snow, EnvironmentType.Darkest };

    // A level's theme and its waves: stage 1 levels 4-5, stage 2 levels 1-9 (the themes go round), none elsewhere.
    public static int[] Waves(WaveRoot root, int stage, int level)
    {
        if (stage == 1 && level >= 4 && level <= 5)
        {
            root.environmentType = Stage1Themes[level - 4];
            return Stage1[level - 4];
        }
        if (stage == 2 && level >= 1 && level <= 9)
        {
            root.environmentType = Stage2Themes[(level - 1) % Stage2Themes.Length];
            return new[] { 4 + level / 3, 5 + level / 3 };
        }
        return new int[0];
    }

    // The level's part: the manager goes through the intros before play.
    public static void Build(Finder finder, GamePlayMenu menu, Transform prefabs)
    {
        finder.gamePlayerManager.hasIntro = true;
        Environment(finder.playerController, prefabs);
        Energy(finder.playerController, menu, prefabs);
        Intros(menu.transform.parent);
        Items(finder.playerController, prefabs);
        Missiles(menu.transform.parent.GetComponent<MenuManager>(), prefabs);
    }

    // The environment manager: the 2D lighting on the camera, the dark over the field and the light around the
    // barrier (both off until the dark theme), and the fog and snow with the points they come in at.
    static void Environment(PlayerController player, Transform prefabs)
    {
        Camera.main.gameObject.AddComponent<Light2D.LightingSystem>().enabled = false;
        EnvironmentManager environment = Make.Add<EnvironmentManager>("EnvironmentManager");
        environment.environmentLight = Make.Add<SpriteRenderer>("EnvironmentLight", environment.transform);
        environment.environmentLight.gameObject.SetActive(false);
        environment.barrierLight = new GameObject("BarrierLight");
        environment.barrierLight.transform.SetParent(player.transform, false);
        environment.barrierLight.SetActive(false);
        environment.fogPrefab = new GameObject("Fog");
        environment.fogPrefab.transform.SetParent(prefabs, false);
        environment.fogSpawnPosition = Make.Add<Transform>("FogPosition", environment.transform);
        environment.fogSpawnPosition.position = new Vector3(0f, 2f, 0f);
        environment.snowPrefab = new GameObject("Snow");
        environment.snowPrefab.transform.SetParent(prefabs, false);
        environment.snowSpawnPosition = Make.Add<Transform>("SnowPosition", environment.transform);
        environment.snowSpawnPosition.position = new Vector3(0f, 6f, 0f);
    }

    // The vision items (flash light, night vision) spawned at the player's hand, and on the game-play menu the energy
    // panel: five parts of the bar and the on/off button (its listener is the menu's own, added at its start).
    static void Energy(PlayerController player, GamePlayMenu menu, Transform prefabs)
    {
        ItemsVisionEnergyManager vision = Make.Add<ItemsVisionEnergyManager>("ItemsVisionEnergyManager");
        vision.flashLightPrefab = new GameObject("FlashLight");
        vision.flashLightPrefab.transform.SetParent(prefabs, false);
        vision.nightVisionPrefab = new GameObject("NightVision");
        vision.nightVisionPrefab.transform.SetParent(prefabs, false);
        player.positionSpawnFlashLight = Make.Add<Transform>("FlashLightPosition", player.transform.Find("Pivot"));

        menu.energyPanel = Make.Ui<RectTransform>("EnergyPanel", menu.transform).gameObject;
        menu.energyProgressPartsUI = Make.Ui<ProgressPartUI>("EnergyBar", menu.energyPanel.transform);
        menu.energyProgressPartsUI.parts = new GameObject[5];
        for (int i = 0; i < menu.energyProgressPartsUI.parts.Length; i++)
            menu.energyProgressPartsUI.parts[i] = Make.Ui<Image>("Part" + (i + 1), menu.energyProgressPartsUI.transform).gameObject;
        menu.buttonOnOffEnergy = Make.Button("ButtonEnergy", menu.energyPanel.transform);
        StatusUI status = menu.buttonOnOffEnergy.gameObject.AddComponent<StatusUI>();
        status.enableSprite = new Sprite { name = "EnergyOn" };
        status.disableSprite = new Sprite { name = "EnergyOff" };
        menu.energyPanel.SetActive(false);
    }

    // The intros before play: the theme's dialog (tapped once for the whole text, once more to close) and the panel
    // of a new enemy with its name, story and picture and the close button.
    static void Intros(Transform menus)
    {
        EnvironmentIntroManager environment = Make.Add<EnvironmentIntroManager>("EnvironmentIntroManager");
        environment.environmentIntroList = new System.Collections.Generic.List<EnvironmentIntro>
        {
            new EnvironmentIntro { type = EnvironmentType.Darkest, description = "Night falls. Your light runs on energy: switch it off to let it charge." },
            new EnvironmentIntro { type = EnvironmentType.Fog, description = "Fog hides the zombies until they come close." },
            new EnvironmentIntro { type = EnvironmentType.Snow, description = "Snow falls on the field." }
        };
        DialogController dialogs = Make.Ui<DialogController>("DialogController", menus);
        dialogs.dialog = Make.Ui<DialogScript>("Dialog", dialogs.transform);
        dialogs.dialog.button = Make.Button("ButtonDialog", dialogs.dialog.transform);
        dialogs.dialog.txtDialog = Make.Text("Message", dialogs.dialog.transform, "");
        dialogs.dialog.gameObject.SetActive(false);

        EnemyIntroManager enemies = Make.Ui<EnemyIntroManager>("EnemyIntro", menus);
        enemies.panel = Make.Ui<RectTransform>("Panel", enemies.transform).gameObject;
        enemies.enemyIntroBehaviour = Make.Ui<EnemyIntroBehaviour>("Enemy", enemies.panel.transform);
        enemies.enemyIntroBehaviour.txtName = Make.Text("Name", enemies.enemyIntroBehaviour.transform, "");
        enemies.enemyIntroBehaviour.txtDescription = Make.Text("Description", enemies.enemyIntroBehaviour.transform, "");
        enemies.enemyIntroBehaviour.imgAvatar = Make.Ui<Image>("Avatar", enemies.enemyIntroBehaviour.transform);
        enemies.closeBtn = Make.Button("ButtonCloseIntro", enemies.panel.transform);
        enemies.enemyIntros = new[] { new EnemyIntro { stageIndex = 1, levelIndex = 5, enemyName = "RUNNER", description = "Fast on its feet: shoot it before it reaches you.", avatar = new Sprite { name = "Runner" } } };
        enemies.panel.SetActive(false);
    }

    // On the player: the energy shield (on when equipped; it blows up around him when the shield is gone) and the
    // HP regeneration.
    static void Items(PlayerController player, Transform prefabs)
    {
        ItemEnergySheild shield = Make.Add<ItemEnergySheild>("EnergyShield", player.transform);
        shield.Enable = true;
        shield.energySheildAnimation = new GameObject("Animation");
        shield.energySheildAnimation.transform.SetParent(shield.transform, false);
        shield.layerMaskCollider = 1 << LevelPrefabs.ZombieLayer;
        shield.expCollider = shield.gameObject.AddComponent<CircleCollider2D>();
        shield.expCollider.radius = 4f;
        shield.expCollider.enabled = false;
        shield.expPrefab = new GameObject("ShieldExplosion");
        shield.expPrefab.transform.SetParent(prefabs, false);
        shield.soundEplosion = new AudioClipExtend { clip = new AudioClip("ShieldExplosion") };
        Make.Add<ItemHPRegeneration>("HPRegeneration", player.transform);
    }

    // In the main menu's equipment: the energy shield power-up, bought with rubies, and the fire the fire grenade
    // leaves where it lands, burning every half second.
    public static void Equipments(Transform equipments)
    {
        equipments.Find("FireGrenade").GetComponent<FireGrenadeUpgrader>().baseFireRate = 0.5f;
        equipments.GetComponent<PlayerEquipmentsManager>().fireGrenadePrefab.GetComponent<GrenadeMolotov>().rangeAffectPrefab = FireRange();
        BaseBonusAttributeUpgrader shield = Make.Add<BaseBonusAttributeUpgrader>("EnergyShield", equipments);
        shield.title = "ENERGY SHIELD";
        shield.type = BONUS_ATTRIBUTE_TYPE.ENERGY_SHEILD;
        shield.baseBonusAttributes = new BaseBonusAttributeInfor { uniqueType = POWER_UP_UNIQUE.ENERGY_SHEILD };
        shield.displaySpritesList = new[] { new DisplaySprites { equipSprite = new Sprite { name = "EnergyShield" } } };
        shield.costToUnlock.ruby = 50;
    }

    // The grenade is carried into the level, so its fire is an asset, not a scene object: it lives on across scenes
    // under an inactive root, made once per run.
    static Transform assets;

    static GameObject FireRange()
    {
        if (assets == null)
        {
            assets = MainMenuScene.Prefabs();
            Object.DontDestroyOnLoad(assets.gameObject);
        }
        Transform asset = assets.Find("FireRange");
        if (asset != null)
            return asset.gameObject;
        RangeAffectMolotov fire = Make.Add<RangeAffectMolotov>("FireRange", assets);
        fire.effectPrefab = Make.Add<ParticleSystem>("FireEffect", assets).gameObject;
        fire.effectPrefab.AddComponent<ParticleExtension>();
        return fire.gameObject;
    }

    // The missile support the menu's button calls: missiles that fall on the zombies' path down to the wall and blow up
    // where they land, and the notice that they are coming.
    static void Missiles(MenuManager menus, Transform prefabs)
    {
        menus.dialogPrefabs.Add(Make.Ui<Animator>("NotificationCallBackup", prefabs).gameObject.AddComponent<NotificationCallBackupMenu>());
        MissileSupportController support = Make.Add<MissileSupportController>("MissileSupport");
        support.targetViewportMin = new Vector2(0.45f, 0.2f);
        support.targetViewportMax = new Vector2(0.55f, 0.9f);
        GrenadeMissileSupport missile = Make.Add<GrenadeMissileSupport>("Missile", prefabs);
        missile.layerMaskCollider = 1 << LevelPrefabs.ZombieLayer;
        missile.soundExplosion = new AudioClipExtend { clip = new AudioClip("MissileExplosion") };
        missile.GetComponent<NormalGrenadeMover>().speed = 20f;
        support.missilePrefab = missile.gameObject;
    }
}
