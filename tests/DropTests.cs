/*
 * Builds a stage-1 level by hand through Level, lets the engine loop spawn and run its waves,
 * kills zombies through WaveTests, and checks what the drops did: the HUD gold text, the player's
 * health, the gun's clips and how often each drop event was raised. Level must run before any wave
 * is spawned, since it wires the camera, player, gun, HUD, level controller and drop manager that
 * the drops read. xUnit builds a new instance of the class for every test and disposes it
 * afterwards, so the constructor and Dispose clear the cached drop rules around each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Item drops: each level loads its drop rules; the gold drop rides on one zombie of the level, health and
// ammo drops on the next zombie once the player falls below their thresholds; a dropped item pays,
// heals or refills, and its kind of drop is raised as an event.
public class DropTests : IDisposable
{
    /// <summary>
    /// Clears the rules before the test as well as after it, so rules cached by code that ran
    /// earlier are not reused.
    /// </summary>
    public DropTests()
    {
        ForgetDropRules();
    }

    public void Dispose()
    {
        ForgetDropRules();
    }

    [Fact]
    public void EveryLevelOfTheGameLoadsItsGoldHealthAndAmmoRules()
    {
        Game.Fresh();
        // levelOfStages holds one level count per stage, indexed from 0, while stages and levels
        // are numbered from 1; with counts {3, 5} the loops would check levels 1-1 to 1-3 and 2-1
        // to 2-5.
        int[] levelOfStages = GameConfig.Instance.levelOfStages;
        for (int stage = 1; stage <= levelOfStages.Length; stage++)
            for (int level = 1; level <= levelOfStages[stage - 1]; level++)
            {
                List<DropItemLogicBase> rules = DataManager.Instance.GetDropItemLogics(stage, level);
                Assert.Contains(rules, r => r is DropItemLogicCurrency);
                Assert.Contains(rules, r => r is DropItemLogicHealth);
                Assert.Contains(rules, r => r is DropItemLogicAmmo);
            }
    }

    [Fact]
    public void ALevelWithoutRulesGetsNone()
    {
        Game.Fresh();
        // Stage 9 has no rules, and the expected result is null rather than an empty list, so
        // callers have to check for null.
        Assert.Null(DataManager.Instance.GetDropItemLogics(9, 1));
    }

    [Fact]
    public void OneZombieOfTheLevelCarriesTheGoldDropAndItsKillPaysIt()
    {
        Game.Fresh();
        WaveRoot level = Level(4);
        int raised = 0;
        EventManager.Instance.AddListener<OnReceiveGoldDrop>(e => raised++);
        level.SpawnNextWave();
        // Two seconds lets the wave's zombies appear and get their drop generators before they are
        // checked.
        EngineLoop.Run(2);

        // Exactly one zombie of the wave may carry the gold.
        Assert.Single(WaveTests.Alive(), z => Carries<GoldDroppingItem>(z));
        KillAll();
        // Six seconds gives the dropped gold time to pay out before the HUD text is read; the
        // expected 50 and the single event show one payment for one gold drop.
        EngineLoop.Run(6);
        Assert.Equal("50", Menu<GamePlayMenu>.Instance.goldText.text);
        Assert.Equal(1, raised);
    }

    // A coin drops beside the zombie at its own height (the level's coins have no height range): its path runs
    // straight there.
    [Fact]
    public void ACoinsPathToAPointAtItsOwnHeightHasNoLostPoint()
    {
        // Start and end share y = 2, so the curve has no rise; every point must still be a number
        // and the ends must be exactly the two given points.
        List<Vector3> path = HA_MoveHelper.Instance.GetCurvePath(new Vector3(1f, 2f, 0f), new Vector3(3f, 2f, 0f));

        Assert.All(path, point => Assert.False(float.IsNaN(point.x) || float.IsNaN(point.y)));
        Assert.Equal(new Vector3(1f, 2f, 0f), path[0]);
        Assert.Equal(new Vector3(3f, 2f, 0f), path[path.Count - 1]);
    }

    [Fact]
    public void TheDropChanceDecidesWhetherAKillDropsTheItem()
    {
        Game.Fresh();
        WaveRoot level = Level(2);
        level.SpawnNextWave();
        EngineLoop.Run(2);
        BaseEnemy sure = WaveTests.Alive().Single(z => Carries<GoldDroppingItem>(z));
        // Level(2) leaves exactly two zombies alive, so the one not carrying the level's gold is
        // unique.
        BaseEnemy never = WaveTests.Alive().Single(z => z != sure);
        // A chance of 0 means this zombie never drops, whatever the seeded random roll gives.
        DroppingItemManager.Instance.AddDropItemToEnemy(never, new ItemDropInformation { _type = DROPPING_ITEM.GOLD, _chance = 0, _amounts = 50 });

        WaveTests.Kill(never);
        // FindObjectsOfType returns only active objects, so an inactive gold item would not be
        // counted.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<GoldDroppingItem>());
        WaveTests.Kill(sure);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GoldDroppingItem>());
    }

    [Fact]
    public void HealthDropsOnlyBelowTheThresholdAndHealsThePlayer()
    {
        Game.Fresh();
        // Two waves of four: the first is killed at 60 health and the second at 40, so the health
        // threshold lies between the two.
        WaveRoot level = Level(4, 4);
        PlayerController player = Finder.Instance.playerController;
        int raised = 0;
        EventManager.Instance.AddListener<OnPlayerReceiveHPDrop>(e => raised++);
        player.Health = 60;
        level.SpawnNextWave();
        EngineLoop.Run(2);
        KillAll();
        // Half a second is less than the item's one-second life; by then a dropped health item has
        // already healed with the default settings.
        EngineLoop.Run(0.5f);
        Assert.Equal(60, player.Health);

        // Lowering health before the next wave lets one of its zombies carry the health drop; 40
        // plus the drop's heal gives the expected 90, and only this one drop raises the event.
        player.Health = 40;
        EngineLoop.Run(2.5f);
        KillAll();
        EngineLoop.Run(0.5f);
        Assert.Equal(90, player.Health);
        Assert.Equal(1, raised);
    }

    [Fact]
    public void WithTheCommonSettingsADroppedItemWaitsTheirDelayBeforeItHeals()
    {
        Game.Fresh();
        WaveRoot level = Level(4);
        // Set after Level and before the wave spawns, so the items dropped in this test use the
        // common settings.
        DroppingItemManager.Instance.useCommonSettings = true;
        PlayerController player = Finder.Instance.playerController;
        player.Health = 40;
        level.SpawnNextWave();
        EngineLoop.Run(2);
        KillAll();
        EngineLoop.Run(0.5f);
        Assert.Equal(40, player.Health);

        // Here the heal shows up between 0.5 and 1.5 seconds after the kill, where without the
        // common settings it comes within 0.5 seconds.
        EngineLoop.Run(1);
        Assert.Equal(90, player.Health);
    }

    [Fact]
    public void TheAmmoDropUpgraderGivesItsAmmoBonus()
    {
        Game.Fresh();
        ItemDrop01Upgrader upgrader = Make.Add<ItemDrop01Upgrader>("ItemDrop01");
        upgrader.displaySpritesList = new DisplaySprites[0];

        // Level 2's data is expected to carry an ammo bonus of 0.5.
        Assert.Equal(0.5f, upgrader.GetInfor(2).ammoIncreasingPercent);
    }

    [Fact]
    public void AmmoDropsOnlyBelowTheThresholdAndRefillsTheGuns()
    {
        Game.Fresh();
        WaveRoot level = Level(4, 4);
        BaseWeapon gun = PlayerEquipmentContainer.Instance.activeGuns[0].GetComponent<BaseWeapon>();
        int raised = 0;
        EventManager.Instance.AddListener<OnPlayerReceiveAmmoDrop>(e => raised++);
        // The game-ready event and a reload of this gun are raised before the first wave; after it
        // the gun still holds 4 clips, so no ammo dropped.
        GlobalEventsTrigger.TriggerEventOnGameShowUpReadyEnd();
        EventManager.Instance.TriggerEvent(new Event_WeaponReloaded { weapon = gun });
        level.SpawnNextWave();
        EngineLoop.Run(2);
        KillAll();
        EngineLoop.Run(0.5f);
        Assert.Equal(4, gun.RestClip);

        // A second reload before the next wave meets the ammo threshold: the drop adds
        // bonusClipPercent 0.5 of the 4 clips, which is 2, giving 6.
        EventManager.Instance.TriggerEvent(new Event_WeaponReloaded { weapon = gun });
        EngineLoop.Run(2.5f);
        KillAll();
        EngineLoop.Run(0.5f);
        Assert.Equal(6, gun.RestClip);
        Assert.Equal(1, raised);
    }

    // Stage 1 level 1 (its rules in drop_items.json) with these waves, loaded by the level controller, with
    // the drop manager holding one item prefab of each kind, the camera, the HUD's gold counter, the player
    // (100 health) and one gun of 4 clips.
    static WaveRoot Level(params int[] zombies)
    {
        // A fixed seed makes Unity's random rolls, and so which zombie carries the gold, repeat
        // from run to run.
        UnityEngine.Random.InitState(7);
        // The MainCamera tag is what Camera.main looks for.
        Make.Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
        GameObject gun = WaveTests.Prefab("Gun");
        BaseWeapon weapon = gun.AddComponent<BaseWeapon>();
        weapon.maxClip = 4;
        weapon.ammoInClip = 1;
        // Called after maxClip and ammoInClip are set, so the gun starts from these values.
        weapon.SetAmmoFirstTime();
        PlayerEquipmentContainer.Instance.activeGuns = new[] { gun };
        Finder finder = Make.Add<Finder>("Finder");
        finder.playerController = WaveTests.Prefab("Player").AddComponent<PlayerController>();
        finder.gamePlayerManager = WaveTests.Prefab("GamePlayManager").AddComponent<GamePlayManager>();

        WaveRoot waves = WaveTests.Level(false, zombies);
        GamePlayMenu hud = Menu<GamePlayMenu>.Instance;
        hud.goldText = Make.Text("Gold", hud.transform, "0");
        hud.goldTargetPosition = Make.Ui<Image>("GoldTarget", hud.transform);

        GameObject controller = new GameObject("GameLevelController");
        // The controller is kept inactive while its fields are filled: Unity runs Awake of a
        // component added to an inactive object only when the object is activated, so the level
        // loads with the test level and designs already in place.
        controller.SetActive(false);
        GameLevelController levels = controller.AddComponent<GameLevelController>();
        levels.isTesting = true;
        // Stage 1, level 1, matching the single stage design and level design, both with index 1.
        levels.testLevel = new Vector2(1, 1);
        LevelDesign design = new LevelDesign { index = 1, enemyWave = waves.gameObject };
        levels.stageDesigns = new[] { new StageDesign { index = 1, defaultBackground = WaveTests.Prefab("Background"), levelDesigns = new[] { design } } };
        controller.SetActive(true);

        AmmoDroppingItem ammo = Item<AmmoDroppingItem>(DROPPING_ITEM.AMMO);
        ammo.bonusClipPercent = 0.5f;
        Make.Add<DroppingItemManager>("DroppingItemManager").itemPrefabs = new[] { GoldItem(), Item<HealthDroppingItem>(DROPPING_ITEM.HEALTH).gameObject, ammo.gameObject };
        // One frame lets the controller and the drop manager start, so the active wave is in place
        // when it is returned.
        EngineLoop.Step(1f / 60f);
        return levels.ActiveEnemyWave;
    }

    static GameObject GoldItem()
    {
        GameObject coin = WaveTests.Prefab("Coin");
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<CoinItemFly>().limitHorizontalDroping = new Vector2(1.5f, 2f);
        GoldDroppingItem gold = Item<GoldDroppingItem>(DROPPING_ITEM.GOLD);
        gold.coinItemPrefab = coin;
        gold.coinItemNumbers = 5;
        return gold.gameObject;
    }

    static T Item<T>(DROPPING_ITEM kind) where T : DroppingItem
    {
        // The enum name gives prefab names such as "GOLD item".
        T item = WaveTests.Prefab(kind + " item").AddComponent<T>();
        item.droppingItem = kind;
        item.lifeTime = 1;
        return item;
    }

    static bool Carries<T>(BaseEnemy zombie) where T : DroppingItem
    {
        DroppingItemGenerator drop = zombie.GetComponent<DroppingItemGenerator>();
        // A zombie without a generator carries nothing; only the generator's first prefab is
        // checked.
        return drop != null && drop.itemPrefabs[0].GetComponent<T>() != null;
    }

    static void KillAll()
    {
        foreach (BaseEnemy zombie in WaveTests.Alive())
            WaveTests.Kill(zombie);
    }

    // The DataManager keeps the drop rules it read, with their state, for the whole run: every test reads them afresh.
    static void ForgetDropRules()
    {
        // GetField returns null if the field is renamed, and SetValue then throws a
        // NullReferenceException that fails every test in the class.
        typeof(DataManager).GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }
}
