// The MiniGame scene: knock the zombies in the holes. The camera the taps go through, the game manager with its
// mission, score, holes and hammer, the HUD with the intro, result and gift-box panels, the ready and end
// notifications, the ads the finish may show, the door.
using DragonBones;
using KnockerGame;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static class MiniGameScene
{
    // Where the holes lie in the world (the camera looks at the origin).
    public static readonly Vector3[] HolePositions = { new Vector3(-4f, -1f, 0f), new Vector3(0f, -1f, 0f), new Vector3(4f, -1f, 0f) };
    /// <summary>
    /// NameToLayer is resolved once, when the class is first used. The index is used both as the
    /// zombie's layer and, shifted into a bit, as the hammer's enemy mask.
    /// </summary>
    public static readonly int EnemyLayer = LayerMask.NameToLayer("Enemy");

    public static void Build()
    {
        // The MainCamera tag has to be set before Camera.main is read on the next line, because
        // Camera.main finds the camera by that tag. A z of -10 puts the camera in front of the
        // holes at z 0.
        Make.Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
        Camera.main.transform.position = new Vector3(0f, 0f, -10f);
        Make.Add<OneTracker>("OneTracker");
        Make.Add<RemoteSettingsConfig>("RemoteSettingsConfig");
        // This scene's prefabs share one inactive root, made by the main menu's helper.
        Transform prefabs = MainMenuScene.Prefabs();
        Spawner();
        Finder finder = Make.Add<Finder>("Finder");
        // The ads controller is created under the Finder and stored on it.
        finder.adsController = Ads(finder.transform);

        MenuManager menus = Make.Canvas<MenuManager>("Menus");
        // This scene registers only dialogs, the ready notification and then the end notification,
        // and no full menus.
        menus.dialogPrefabs.Add(ReadyPrefab(prefabs));
        NotificationEndGame end = Make.Ui<CanvasGroup>("NotificationEndGame", prefabs).gameObject.AddComponent<NotificationEndGame>();
        end.gameObject.AddComponent<Animator>();
        menus.dialogPrefabs.Add(end);

        Make.Add<ScoreManager>("ScoreManager");
        MissionManager missions = Make.Add<MissionManager>("MissionManager");
        GiftMission mission = Make.Add<GiftMission>("GiftMission", missions.transform);
        // There is a single mission: requiredTime 20, with one gift tier of zombieLimit 5 and
        // bonusGifts 1.
        mission.requiredTime = 20;
        mission.zombieGifts = new[] { new ZombieGifts { zombieLimit = 5, bonusGifts = 1 } };
        missions.missions = new Mission[] { mission };
        KnockerGame.SoundManager sounds = Make.Add<KnockerGame.SoundManager>("SoundManager");
        sounds.gameObject.AddComponent<AudioSource>();
        sounds.zombieHitClips = new[] { new AudioClip("ZombieHit") };
        sounds.hostageHitClips = new[] { new AudioClip("HostageHit") };
        Make.Add<GameManager>("GameManager");
        // Holes, hammer, HUD and rewards put their prefabs under the inactive root. Ui comes last
        // because it goes under the menus canvas.
        Holes(prefabs);
        Hammer(prefabs);
        Hud(prefabs);
        Rewards(prefabs);
        Ui(menus.transform);

        LoadingScene.Door("closed");
    }

    // The spawner lives on across scenes (the main menu's one is kept when there is one).
    static void Spawner()
    {
        SpawnerManager spawner = Make.Add<SpawnerManager>("SpawnerManager");
        if (spawner == null)
            return;
        Transform prefabs = MainMenuScene.Prefabs();
        prefabs.SetParent(spawner.transform, false);
        spawner.ObjectPoolMain = Make.Add<ObjectPool>("ObjectPool", prefabs).gameObject;
    }

    static AdsController Ads(Transform finder)
    {
        AdsController ads = Make.Add<AdsController>("AdsController", finder);
        ads.unityAds = ads.gameObject.AddComponent<UnityAds>();
        ads.admobAds = ads.gameObject.AddComponent<AdmobAds>();
        // The test network (its own ad screen) is left off on the phone.
        GameObject test = new GameObject("TestAds");
        test.transform.SetParent(ads.transform, false);
        // Deactivating the object before AddComponent means TestAds is added to an inactive
        // object, so its Awake and OnEnable do not run at that point.
        test.SetActive(false);
        ads.testAds = test.AddComponent<TestAds>();
        return ads;
    }

    // The ready count: 3, 2, 1 images with their sounds, then "go".
    static NotificationReadyGame ReadyPrefab(Transform prefabs)
    {
        NotificationReadyGame ready = Make.Ui<CanvasGroup>("NotificationReadyGame", prefabs).gameObject.AddComponent<NotificationReadyGame>();
        ready.gameObject.AddComponent<Animator>();
        ready.imageTextNotification = Make.Ui<Image>("TextNotification", ready.transform);
        // The three number sprites sit at indices 0 to 2, named 1 to 3. There are four sound
        // clips, Ready0 to Ready3, one more than the images.
        ready.imageTextNumbers = new[] { new Sprite { name = "1" }, new Sprite { name = "2" }, new Sprite { name = "3" } };
        ready.readySounds = new AudioClipExtend[4];
        for (int i = 0; i < ready.readySounds.Length; i++)
            ready.readySounds[i] = new AudioClipExtend { clip = new AudioClip("Ready" + i) };
        return ready;
    }

    // A hole: its mask, the part above it that a tap must hit (out of the taps' cast), and a zombie.
    static void Holes(Transform prefabs)
    {
        HoleScript hole = Make.Add<HoleScript>("Hole", prefabs);
        hole.mask = hole.gameObject.AddComponent<SpriteMask>();
        hole.sortingGroup = hole.gameObject.AddComponent<SortingGroup>();
        hole.colliderMask = Make.Add<BoxCollider2D>("ColliderMask", hole.transform);
        hole.colliderMask.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        // With size (1.5, 2) and offset (0, 1), the box spans local x from -0.75 to 0.75 and y
        // from 0 to 2, so it lies entirely above the hole's origin.
        hole.colliderMask.size = new Vector2(1.5f, 2f);
        hole.colliderMask.offset = new Vector2(0f, 1f);
        Enemy zombie = Make.Add<Enemy>("Zombie", hole.transform);
        zombie.gameObject.layer = EnemyLayer;
        zombie.bonusGold = 50;
        // downY is read right after AddComponent, so the zombie starts at whatever value the
        // component begins with.
        zombie.transform.localPosition = new Vector3(0f, zombie.downY, 0f);
        zombie.gameObject.AddComponent<Animator>();
        BoxCollider2D body = zombie.gameObject.AddComponent<BoxCollider2D>();
        // The zombie's body collider is 1 by 1.5 and sits on the Enemy layer, which the hammer's
        // mask selects.
        body.size = new Vector2(1f, 1.5f);

        GameObject manager = new GameObject("HoleManager");
        // The manager is built inactive so that HoleManager's Awake and OnEnable wait until its
        // prefab and positions are filled in. It is activated after the interval ranges are set.
        manager.SetActive(false);
        HoleManager holes = manager.AddComponent<HoleManager>();
        holes.holePrefab = hole.gameObject;
        holes.holePositions = new Transform[HolePositions.Length];
        for (int i = 0; i < HolePositions.Length; i++)
        {
            // The position objects are unparented and placed in world space, so the three entries
            // give holes at x -4, 0 and 4, each at y -1.
            holes.holePositions[i] = new GameObject("HolePosition" + (i + 1)).transform;
            holes.holePositions[i].position = HolePositions[i];
        }
        holes.smallIntervalHoleStartTime = new Vector2(0f, 0.5f);
        holes.bigIntervalHoleStartTime = new Vector2(0.5f, 1f);
        holes.gameObject.SetActive(true);
    }

    // The hammer that strikes where a tap lands, with the hit effects.
    static void Hammer(Transform prefabs)
    {
        WeaponController weapon = Make.Add<WeaponController>("WeaponController");
        weapon.enemyLayer = 1 << EnemyLayer;
        weapon.hammer = Make.Add<Animator>("Hammer", weapon.transform).gameObject;
        // The dead effect is an empty object, moved under the inactive root after it is created.
        weapon.deadEffectPrefab = new GameObject("DeadEffect");
        weapon.deadEffectPrefab.transform.SetParent(prefabs, false);
        weapon.normalCoinsTextEffects = new[] { Make.Add<BangTextEffect>("BangText", prefabs).gameObject };
        // All three effect fields hold the same array instance, so replacing an element through
        // one field changes it for all three.
        weapon.hostageCoinsTextEffects = weapon.normalCoinsTextEffects;
        weapon.halloweenCoinsTextEffects = weapon.normalCoinsTextEffects;
    }

    // The gold and lives texts that fly up from a hit hole.
    static void Hud(Transform prefabs)
    {
        HUDManager hud = Make.Add<HUDManager>("HUDManager");
        hud.hudGoldPrefab = HudText("HudGold", prefabs);
        hud.hudLivesPrefab = HudText("HudLives", prefabs);
    }

    static GameObject HudText(string name, Transform prefabs)
    {
        // HUDText goes on a world-space TextMeshPro, not a UI text, so the flying numbers live in
        // the scene rather than on the canvas.
        HUDText text = Make.Add<TextMeshPro>(name, prefabs).gameObject.AddComponent<HUDText>();
        text.duration = 0.5f;
        text.fadeOutDuration = 0.3f;
        // The path starts at the text's local origin and ends one unit above it. HUDText is given
        // a duration of 0.5 and a fade-out duration of 0.3.
        PathEx path = Make.Add<PathEx>("Path", text.transform);
        new GameObject("Start").transform.SetParent(path.transform, false);
        GameObject end = new GameObject("End");
        end.transform.SetParent(path.transform, false);
        end.transform.localPosition = new Vector3(0f, 1f, 0f);
        text.pathExs = new[] { path };
        return text.gameObject;
    }

    // The gifts a box may hold: gold, rubies or health, each with its button.
    static void Rewards(Transform prefabs)
    {
        RewardManager rewards = Make.Add<RewardManager>("RewardManager");
        GoldReward gold = Gift<GoldReward>("GoldGift", prefabs);
        gold.Golds = 500;
        RubyReward ruby = Gift<RubyReward>("RubyGift", prefabs);
        ruby.Rubys = 5;
        HealthReward health = Gift<HealthReward>("HealthGift", prefabs);
        health.Health = 20;
        // The gift prefabs are listed in the order gold (500), ruby (5), health (20).
        rewards.giftPrefabs = new[] { gold.gameObject, ruby.gameObject, health.gameObject };
    }

    static T Gift<T>(string name, Transform prefabs) where T : Reward
    {
        // Each gift is a UI object with an Animator and a child button that has no listener.
        T gift = Make.Ui<T>(name, prefabs);
        gift.gameObject.AddComponent<Animator>();
        Make.Button("Button", gift.transform);
        return gift;
    }

    // The HUD: the zombie and gold counts, the clock, pause with its panel, and the panels it opens.
    static void Ui(Transform menus)
    {
        UIController ui = Make.Ui<UIController>("UI", menus);
        ui.enemyScoreText = Make.Text("EnemyScore", ui.transform, "");
        // The score texts get their Animators on their own objects, and those Animators are stored
        // on the controller.
        ui.enemyUIAnimator = ui.enemyScoreText.gameObject.AddComponent<Animator>();
        ui.goldScoreText = Make.Text("GoldScore", ui.transform, "");
        ui.goldUIAnimator = ui.goldScoreText.gameObject.AddComponent<Animator>();
        ui.clockText = Make.Text("Clock", ui.transform, "");
        ui.clockProgress = Make.Ui<Image>("ClockProgress", ui.transform);
        PausePanel pause = Make.Ui<PausePanel>("PausePanel", ui.transform);
        pause.gameObject.SetActive(false);
        pause.btnResume = Make.Button("ButtonResume", pause.transform);
        pause.btnHome = Make.Button("ButtonHome", pause.transform);
        // The pause button only activates the panel. The resume and home buttons get no listeners
        // here.
        ui.btnPause = Make.Button("ButtonPause", ui.transform, () => pause.gameObject.SetActive(true));

        IntroPanel intro = Make.Ui<IntroPanel>("IntroPanel", ui.transform);
        intro.gameObject.SetActive(false);
        intro.btnGoGetGold = Make.Button("ButtonGoGetGold", intro.transform);
        intro.btnGoGetRewards = Make.Button("ButtonGoGetRewards", intro.transform);
        // The intro's gold and rewards sub-panels are the buttons themselves, so hiding a
        // sub-panel also hides its button.
        intro.getGoldIntroPanel = intro.btnGoGetGold.gameObject;
        intro.getRewardsIntroPanel = intro.btnGoGetRewards.gameObject;
        intro.getGoldIntroPanel.SetActive(false);
        intro.getRewardsIntroPanel.SetActive(false);
        ui.introPanel = intro;

        WinLoseDialog dialog = Make.Ui<WinLoseDialog>("WinLoseDialog", ui.transform);
        dialog.gameObject.SetActive(false);
        dialog.zombieCountText = Make.Text("ZombieCount", dialog.transform, "");
        dialog.coinText = Make.Text("Coins", dialog.transform, "");
        dialog.btnDone = Make.Button("ButtonDone", dialog.transform);
        ui.WinLoseDialog = dialog;

        RewardPanel panel = Make.Ui<RewardPanel>("RewardPanel", ui.transform);
        panel.gameObject.SetActive(false);
        panel.boxes = new GiftBox[3];
        for (int i = 0; i < panel.boxes.Length; i++)
        {
            // Each box is a DragonBones armature UI object with GiftBox added. It holds its own
            // button, a parent for the reward and a light image.
            GiftBox box = Make.Ui<UnityArmatureComponent>("GiftBox" + (i + 1), panel.transform).gameObject.AddComponent<GiftBox>();
            box.btnGift = Make.Button("ButtonGift" + (i + 1), box.transform);
            box.rewardParent = Make.Ui<RectTransform>("Gift", box.transform);
            box.lightBrightObj = Make.Ui<Image>("LightBright", box.transform).gameObject;
            panel.boxes[i] = box;
        }
        // The delay range for the boxes' vibration goes from 0 to 0.5.
        panel.intervalDelayVibrating = new Vector2(0f, 0.5f);
        ui.rewardPanel = panel;
    }
}
