// The tutorial: the steps of a level under its tutorial manager (fire, throw a grenade, call the rescue), the main
// menu's chains of steps (the way to the first level; the AK unlocked, bought, equipped and upgraded), and what
// the intro brings with it: the gear no equip menu built, the zombies of its level, the story dialogue it opens
// with.
using UnityEngine;
using UnityEngine.UI;

public static class TutorialPrefabs
{
    // The level's steps, shown by type as the game-play manager asks: a tap fires, a grenade is thrown, the rescue
    // button is pressed.
    public static void InGame(TutorialManager manager, Button rescue)
    {
        Piece<BaseTut>("TutUseWeapon", TUT_TYPE.USE_WEAPON, manager.transform);
        Piece<BaseTut>("TutUseGrenade", TUT_TYPE.USE_GRENADE, manager.transform);
        Piece<FingerButtonTut>("TutRescue", TUT_TYPE.RESCUE_BUTTON, manager.transform).button = rescue;
    }

    // The main menu's chains: stage 1, its first level and start; once the gold is there, the AK picked, unlocked and
    // bought; at the next visit of the equip menu, the AK picked, equipped, upgraded and bought. It wakes before the
    // menus, whose first opening it is waiting for.
    public static void Menus()
    {
        TutorialManager manager = Make.Add<TutorialManager>("TutorialManager");
        Transform t = manager.transform;
        FingerButtonTut ak47 = Piece<FingerButtonTut>("TutAK47", TUT_TYPE.AK47_BUTTON, t);
        FingerButtonTut buy = Piece<FingerButtonTut>("TutBuy", TUT_TYPE.BUY_BUTTON, t);
        manager.tutChains = new[]
        {
            Chain(Piece<FingerButtonTut>("TutStage", TUT_TYPE.STAGE_BUTTON, t), Piece<FingerButtonTut>("TutLevel", TUT_TYPE.LEVEL_BUTTON, t), Piece<FingerButtonTut>("TutStart", TUT_TYPE.START_BUTTON, t)),
            Chain(ak47, Piece<FingerButtonTut>("TutUnlock", TUT_TYPE.UNLOCK_BUTTON, t), buy),
            Chain(ak47, Piece<FingerButtonTut>("TutEquip", TUT_TYPE.EQUIP_BUTTON, t), Piece<FingerButtonTut>("TutUpgrade", TUT_TYPE.UPGRADE_BUTTON, t), buy)
        };
    }

    // The intro, the first scene to need the spawner: the gear in the player's container (a rifle, a grenade,
    // health, the barrier), the zombies of the first level on the intro level's path, the rescue step due in it, and
    // the dialogue with its speakers and story, each line once the door has opened.
    public static DialogueComponent Intro()
    {
        Finder finder = Object.FindObjectOfType<Finder>();
        finder.gamePlayerManager.rescueTutLevel = new Vector2(1f, 1f);
        finder.gamePlayerManager.delayRescueTutAppear = 8f;
        GameLevelController levels = Object.FindObjectOfType<GameLevelController>();
        Transform prefabs = levels.stageDesigns[0].defaultBackground.transform.parent;

        MainMenuScene.Spawner();
        PlayerEquipmentContainer gear = Make.Add<PlayerEquipmentContainer>("PlayerEquipmentContainer");
        BaseWeapon gun = Object.Instantiate(LevelPrefabs.M4A1(prefabs), gear.transform).GetComponent<BaseWeapon>();
        gun.title = "M4A1";
        gun.type = WEAPON_TYPE.M4A1;
        gun.damage = 100f;
        gun.fireRate = 0.2f;
        gun.maxClip = 10;
        gun.ammoInClip = 20;
        gun.displaySprites = new DisplaySprites { equipSprite = new Sprite { name = "M4A1" } };
        GrenadeNormal grenade = Make.Add<GrenadeNormal>("NormalGrenade", gear.transform);
        grenade.title = "GRENADE";
        grenade.layerMaskCollider = 1 << LevelPrefabs.ZombieLayer;
        grenade.damage = 100f;
        grenade.radius = 1.5f;
        grenade.delay = 12f;
        grenade.displaySprites = new DisplaySprites { equipSprite = new Sprite { name = "NormalGrenade" } };
        gear.activeGuns = new[] { gun.gameObject };
        gear.activeItems = new[] { grenade.gameObject };
        gear.attributeInfors = new BaseAttributeInfor[] { new HealthInfor { health = 100f } };
        gear.bonusAttributeInfors = new BaseBonusAttributeInfor[] { new BarrierInfor { barrierPrefab = MainMenuScene.Barrier("BarrierDefault") } };

        GameObject zombie = levels.stageDesigns[0].levelDesigns[1].enemyWave.GetComponentInChildren<ZombieWave>(true).subWaves[0].zombieNumber.zombiePrefab;
        WaveRoot waves = LevelPrefabs.Waves("WaveStage1Level0", prefabs, 1, 1, zombie);
        waves.levelId = 0;
        levels.stageDesigns[0].levelDesigns[0].enemyWave = waves.gameObject;

        DialogueSystem dialogues = Make.Canvas<DialogueSystem>("Dialogue");
        dialogues.imgIcon = Make.Ui<Image>("Speaker", dialogues.transform);
        Button button = Make.Button("ButtonDialogue", dialogues.transform);
        dialogues.dialog = button.gameObject.AddComponent<DialogScript>();
        dialogues.dialog.button = button;
        dialogues.dialog.txtDialog = Make.Text("Message", button.transform, "");
        dialogues.dialog.txtDialog.gameObject.AddComponent<TeleTypeEffect>();
        button.gameObject.SetActive(false);
        return new DialogueComponent
        {
            icons = new[] { new Sprite { name = "Soldier" }, new Sprite { name = "Radio" } },
            textFile = new TextAsset("They are coming up the road!\nHold the wall until help comes.\n"),
            delayShowMessage = 2.5f
        };
    }

    static T Piece<T>(string name, TUT_TYPE type, Transform manager) where T : BaseTut
    {
        T tut = Make.Add<T>(name, manager);
        tut.tutType = type;
        FingerButtonTut pointer = tut as FingerButtonTut;
        if (pointer != null)
            pointer.finger = Make.Add<Transform>("Finger", tut.transform);
        return tut;
    }

    static TutChain Chain(params BaseTut[] tuts)
    {
        return new TutChain { tuts = tuts };
    }
}
