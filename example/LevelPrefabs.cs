// What a level holds besides its controller: the waves of zombies on their path down the screen to the player, the
// player's primary gun and its bullet, the coin a kill sends to the gold counter, the drop items, the HUD with the
// score and combo counters, and the menus of the warnings and of the level's end (win, revive offer, game over).
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class LevelPrefabs
{
    public static readonly int ZombieLayer = LayerMask.NameToLayer("Zombie");
    public static readonly int BoundLayer = LayerMask.NameToLayer("Bound");

    // Zombies in each wave of stage 1 levels 1-3.
    static readonly int[][] Stage1 = { new[] { 3, 4 }, new[] { 4, 5 }, new[] { 4, 5, 6 } };

    // A level's waves: one wave per count on the path, or none past the levels held here.
    public static WaveRoot Waves(string name, Transform prefabs, int stage, int level, GameObject zombie)
    {
        WaveRoot root = Make.Add<WaveRoot>(name, prefabs);
        root.levelId = level;
        root.totalGoldRange = new Vector2(100f, 150f);
        int[] waves = stage == 1 && level >= 1 && level <= Stage1.Length ? Stage1[level - 1] : ThemePrefabs.Waves(root, stage, level);
        root.waves = new GameObject[waves.Length];
        if (waves.Length == 0)
            return root;
        DOTweenPath path = Make.Add<DOTweenPath>("Path", root.transform);
        path.transform.position = new Vector3(0f, 5.5f, 0f);
        path.wps.Add(new Vector3(0f, -3f, 0f));
        for (int i = 0; i < waves.Length; i++)
        {
            ZombieWave wave = Make.Add<ZombieWave>("Wave" + (i + 1), root.transform);
            wave.defaultPaths = new[] { path };
            wave.intervalDelayNextWave = 1f;
            wave.subWaves = new[] { new SubWave { durationAZombieEveryPath = 0.5f, intervalDelayZombieEveryPath = 1f, zombieNumber = new ZombieCreatingNumber { zombiePrefab = zombie, zombieNumber = waves[i] } } };
            if (i == waves.Length - 1)
            {
                wave.warningMessage = "Final wave";
                wave.intervalWarning = 2f;
            }
            root.waves[i] = wave.gameObject;
        }
        return root;
    }

    // A zombie: its body the bullets cast for on the enemy layer, its health bar, the ice of a freeze and a dead
    // effect per damage type.
    public static GameObject Zombie(Transform prefabs)
    {
        BaseEnemy enemy = Make.Add<WaypointsEnemyMover>("Zombie", prefabs).gameObject.AddComponent<BaseEnemy>();
        enemy.maxHealth = 150f;
        enemy.speed = 1f;
        enemy.damage = 10f;
        enemy.attackRate = 1f;
        BoxCollider2D body = Make.Add<BoxCollider2D>("Body", enemy.transform);
        body.size = new Vector2(1f, 1.5f);
        body.gameObject.layer = ZombieLayer;
        enemy.healthBar = new GameObject("HealthBar");
        enemy.healthBar.transform.SetParent(enemy.transform, false);
        enemy.healthBar.SetActive(false);
        enemy.healthBarFill = Make.Add<Transform>("Fill", enemy.healthBar.transform);
        enemy.freezeIcePrefabs = new[] { Make.Add<FreezeIce>("Ice", prefabs).gameObject };
        enemy.zombieExpPrefabs = new[] { new GameObject("ExpNormal"), new GameObject("ExpExplosion"), new GameObject("ExpElectric") };
        foreach (GameObject exp in enemy.zombieExpPrefabs)
            exp.transform.SetParent(prefabs, false);
        return enemy.gameObject;
    }

    // The screen's edges, where bullets end.
    public static void Bounds()
    {
        Vector2[] centers = { new Vector2(0f, 6.5f), new Vector2(-9.5f, 0f), new Vector2(9.5f, 0f) };
        Vector2[] sizes = { new Vector2(20f, 1f), new Vector2(1f, 14f), new Vector2(1f, 14f) };
        for (int i = 0; i < centers.Length; i++)
        {
            BoxCollider2D bound = Make.Add<BoxCollider2D>("Bound" + (i + 1));
            bound.transform.position = centers[i];
            bound.size = sizes[i];
            bound.gameObject.layer = BoundLayer;
        }
    }

    // The player's primary gun: it fires straight bullets up from its muzzle, which hit zombies and end at the
    // screen's edges.
    // The gun is built in the main menu and carried into the level, so its bullet is an asset, not a scene object:
    // it lives on across scenes under an inactive root, made once per run.
    static Transform assets;

    public static GameObject M4A1(Transform prefabs)
    {
        Weapon_M4A1 gun = Make.Add<Weapon_M4A1>("M4A1", prefabs);
        gun.speedBullet = 20f;
        gun.layerMaskCollider = (1 << ZombieLayer) | (1 << BoundLayer);
        gun.intervalReloading = 1f;
        Transform muzzle = Make.Add<Transform>("FirePosition", gun.transform);
        muzzle.localPosition = new Vector3(0f, 1f, 0f);
        gun.firePositions = new[] { muzzle };
        if (assets == null)
        {
            assets = MainMenuScene.Prefabs();
            Object.DontDestroyOnLoad(assets.gameObject);
        }
        Transform asset = assets.Find("Bullet");
        if (asset != null)
        {
            gun.bulletPrefab = asset.gameObject;
            return gun.gameObject;
        }
        BoxCollider2D bullet = Make.Add<BoxCollider2D>("Bullet", assets);
        bullet.size = new Vector2(0.2f, 0.5f);
        BulletStraight straight = bullet.gameObject.AddComponent<BulletStraight>();
        straight.outLineWallLayer = BoundLayer;
        gun.bulletPrefab = straight.gameObject;
        return gun.gameObject;
    }

    // The coin a kill sends flying to the gold counter.
    public static GameObject Coin(Transform prefabs)
    {
        Coin coin = Make.Add<Animator>("Coin", prefabs).gameObject.AddComponent<Coin>();
        coin.intervalDroppingRotating = 0.3f;
        coin.intervalFading = 0.3f;
        Make.Add<SpriteRenderer>("Sprite", coin.transform);
        return coin.gameObject;
    }

    // The drop manager with an item of each kind the drop rules give: gold (a shower of coins), health, ammo.
    public static void Drops(Transform prefabs)
    {
        GameObject coin = Make.Add<SpriteRenderer>("DropCoin", prefabs).gameObject;
        coin.AddComponent<CoinItemFly>().limitHorizontalDroping = new Vector2(1.5f, 2f);
        GoldDroppingItem gold = Item<GoldDroppingItem>(DROPPING_ITEM.GOLD, prefabs);
        gold.coinItemPrefab = coin;
        gold.coinItemNumbers = 5;
        AmmoDroppingItem ammo = Item<AmmoDroppingItem>(DROPPING_ITEM.AMMO, prefabs);
        ammo.bonusClipPercent = 0.5f;
        Make.Add<DroppingItemManager>("DroppingItemManager").itemPrefabs = new[] { gold.gameObject, Item<HealthDroppingItem>(DROPPING_ITEM.HEALTH, prefabs).gameObject, ammo.gameObject };
    }

    static T Item<T>(DROPPING_ITEM kind, Transform prefabs) where T : DroppingItem
    {
        T item = Make.Add<T>(kind + "Item", prefabs);
        item.droppingItem = kind;
        item.lifeTime = 1f;
        return item;
    }

    // The HUD: health and shield bars, the hurt flash, the rounds left in the clip of the gun in hand, the wave progress,
    // the counters (score, gold, ruby and where coins fly to, which pulse on a pickup); and the score and combo keepers.
    public static void Hud(Finder finder, GamePlayMenu menu)
    {
        menu.playerHealthBar = Bar("HealthBar", menu.transform);
        menu.playerShieldBar = Bar("ShieldBar", menu.transform);
        menu.hurtEffect = Make.Ui<UIHurtEffect>("HurtEffect", menu.transform);
        menu.hurtEffect.hurtImage = Make.Ui<Image>("Image", menu.hurtEffect.transform);
        AmmoTextProgress ammo = Make.Text("Ammo", menu.transform, "").gameObject.AddComponent<AmmoTextProgress>();
        ammo.ammoText = ammo.GetComponent<TextMeshProUGUI>();
        menu.ammunitionBeltBar = ammo.gameObject.AddComponent<AmmunitionBeltBar>();
        menu.ammunitionBeltBar.clipBars = new AmmoClipBar[0];
        menu.ammunitionBeltBar.ammoText = ammo;
        WaveProgressBar waves = Make.Ui<CanvasGroup>("WaveProgress", menu.transform).gameObject.AddComponent<WaveProgressBar>();
        waves.avatarWaveAnim = Make.Add<Animator>("Skull", waves.transform);
        waves.frame = Make.Ui<Image>("Frame", waves.transform);
        waves.thumb = Make.Ui<Image>("Thumb", waves.transform);
        menu.scoreText = Make.Text("Score", menu.transform, "");
        menu.goldText = Make.Text("Gold", menu.transform, "");
        menu.animatorGoldUI = menu.goldText.gameObject.AddComponent<Animator>();
        menu.rubyText = Make.Text("Ruby", menu.transform, "");
        menu.animatorRubyUI = menu.rubyText.gameObject.AddComponent<Animator>();
        menu.goldTargetPosition = Make.Ui<Image>("GoldTarget", menu.transform);
        menu.rubyTargetPosition = Make.Ui<Image>("RubyTarget", menu.transform);
        finder.scoreController = Make.Add<ScoreController>("ScoreController");
        Make.Add<ComboController>("ComboController");
    }

    static PlayerHealthBar Bar(string name, Transform menu)
    {
        PlayerHealthBar bar = Make.Ui<PlayerHealthBar>(name, menu);
        bar.fillImage = Make.Ui<Image>("Fill", bar.transform);
        bar.valueText = Make.Text("Value", bar.transform, "");
        return bar;
    }

    // The warning over the level (a wave's message, the rewind of a revival); the level's end: the victory notice
    // and menu, the revive offer and the game over menu.
    public static void Menus(MenuManager menus, Transform prefabs)
    {
        WarningMenu warning = Make.Ui<Animator>("WarningMenu", prefabs).gameObject.AddComponent<WarningMenu>();
        warning.txtMessage = Make.Text("Message", warning.transform, "");
        warning.normalPanel = Make.Ui<RectTransform>("Normal", warning.transform).gameObject;
        warning.dangerousPanel = Make.Ui<RectTransform>("Dangerous", warning.transform).gameObject;
        menus.dialogPrefabs.Add(warning);

        NotificationVictory notice = Make.Ui<CanvasGroup>("NotificationVictory", prefabs).gameObject.AddComponent<NotificationVictory>();
        notice.spineAnimation = Make.Ui<SkeletonGraphic>("Animation", notice.transform);
        notice.animationShowUp = "show_up";
        notice.particleEffect = Make.Ui<RectTransform>("Particles", notice.transform).gameObject;
        menus.dialogPrefabs.Add(notice);

        VictoryMenu victory = Make.Ui<VictoryMenu>("VictoryMenu", prefabs);
        victory.btnRetry = Make.Button("ButtonRetry", victory.transform);
        victory.btnMenu = Make.Button("ButtonMenu", victory.transform);
        victory.btnX2Coin = Make.Button("ButtonX2Coin", victory.transform);
        victory.targetRetrySceneName = "MainMenu";
        victory.targetMenuSceneName = "MainMenu";
        victory.txtScore = Make.Counter("Score", victory.transform);
        victory.txtGold = Make.Counter("Gold", victory.transform);
        victory.txtRuby = Make.Counter("Ruby", victory.transform);
        victory.comboAnimator = Make.Add<Animator>("Combo", victory.transform);
        victory.bloodAnimator = Make.Add<Animator>("Blood", victory.transform);
        victory.txtCombo = Make.Counter("ComboCount", victory.transform);
        victory.txtBlood = Make.Counter("HealthLeft", victory.transform);
        victory.stars = new GameObject[3];
        for (int i = 0; i < victory.stars.Length; i++)
        {
            StarAnimController star = Make.Ui<StarAnimController>("Star" + (i + 1), victory.transform);
            star.starOn = Make.Ui<Image>("On", star.transform);
            star.starOn.gameObject.SetActive(false);
            victory.stars[i] = star.gameObject;
        }
        menus.menuPrefabs.Add(victory);

        ReviveMenu revive = Make.Ui<ReviveMenu>("ReviveMenu", prefabs);
        revive.intervalInSeconds = 1f;
        revive.btnDiamond = Make.Button("ButtonReviveRuby", revive.transform);
        Make.Text("Price", revive.btnDiamond.transform, "");
        revive.btnFree = Make.Button("ButtonReviveFree", revive.transform);
        revive.txtClock = Make.Text("Clock", revive.transform, "");
        revive.heartAnimator = Make.Add<Animator>("Heart", revive.transform);
        menus.menuPrefabs.Add(revive);

        GameOverMenu over = Make.Ui<GameOverMenu>("GameOverMenu", prefabs);
        over.btnRetry = Make.Button("ButtonRetry", over.transform);
        over.btnMenu = Make.Button("ButtonMenu", over.transform);
        over.targetRetrySceneName = "MainMenu";
        over.targetMenuSceneName = "MainMenu";
        over.txtScore = Make.Counter("Score", over.transform);
        over.txtGold = Make.Counter("Gold", over.transform);
        over.txtRuby = Make.Counter("Ruby", over.transform);
        menus.menuPrefabs.Add(over);
    }
}
