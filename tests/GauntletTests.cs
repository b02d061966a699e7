/*
 * Tests the infinity gauntlet: six quests that each give a stone, and a gauntlet whose uses kill
 * zombies once all stones are found. Each test starts from Game.Fresh, builds the manager with
 * small goals through Gauntlet, then raises the game's events (zombie deaths through the pool,
 * boss death events, mole and combo events, ruby purchases) and checks stones, uses left and the
 * use button. The helpers build on each other: FiveStones needs the pool and its zombies,
 * AllStones adds the combo stone, and GauntletButtonOver wires a wave and a Finder so the button
 * can reach the enemies on the field. Each test creates the manager before raising the events it
 * expects to count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GauntletTests
{
    // The remote settings (the mode on) and the manager with the goals set in its inspector:
    // 2 zombies, 1 boss, 150 damage, the shop stone, 2 moles, 1 combo.
    static InfinityGauntletManager Gauntlet(int times = 3)
    {
        // The quest that runs with the remote settings file switched off sets that file before
        // calling here, so the settings object and its short run come before the manager exists.
        new GameObject("RemoteSettingsConfig").AddComponent<RemoteSettingsConfig>();
        Phone.Run(0.1f);
        GameObject go = new GameObject("InfinityGauntletManager");
        // Unity defers Awake and OnEnable on components added to an inactive object, so the goals
        // and price below are in place before the manager starts.
        go.SetActive(false);
        InfinityGauntletManager gauntlet = go.AddComponent<InfinityGauntletManager>();
        // Every goal starts at 1, so the boss, shop and combo quests each need a single event;
        // three are then raised.
        foreach (InfinityGauntletManager.QuestSetting setting in gauntlet.questSettings)
            setting.goal = 1;
        // A kill goal of 2 leaves the quest open after the first kill. A damage goal of 150 equals
        // three zombies of 50 health.
        Goal(gauntlet, InfinityQuestType.KillTotalZombie).goal = 2;
        Goal(gauntlet, InfinityQuestType.SpendTotalDamage).goal = 150;
        Goal(gauntlet, InfinityQuestType.WhackTotalMole).goal = 2;
        // With a price of 500, 1200 rubies leave 700 after one purchase, and 499 rubies are one
        // short.
        gauntlet.stonePriceRuby = 500;
        // The number of uses the gauntlet gets once the sixth stone is found.
        gauntlet.gauntletTimes = times;
        // Activation runs the manager's start-up with the values set above.
        go.SetActive(true);
        return gauntlet;
    }

    static InfinityGauntletManager.QuestSetting Goal(InfinityGauntletManager gauntlet, InfinityQuestType type)
    {
        // Gives the first setting of that type, or null if the array has none, in which case
        // setting its goal throws.
        return Array.Find(gauntlet.questSettings, setting => setting.questType == type);
    }

    // The level's object pool, where a dead zombie goes.
    static void Pool()
    {
        GameObject pool = new GameObject("ObjectPool");
        pool.SetActive(false);
        pool.AddComponent<ObjectPool>();
        // The spawner stays inactive until ObjectPoolMain is set, so its start-up sees the pool.
        // The pool object itself is never activated here.
        GameObject spawner = new GameObject("SpawnerManager");
        spawner.SetActive(false);
        spawner.AddComponent<SpawnerManager>().ObjectPoolMain = pool;
        spawner.SetActive(true);
    }

    // Zombies of 50 health on the field (started).
    static List<BaseEnemy> Zombies(int count)
    {
        List<BaseEnemy> zombies = new List<BaseEnemy>();
        for (int i = 0; i < count; i++)
        {
            // Each zombie is built inactive so maxHealth is set before BaseEnemy starts, with the
            // mover added first.
            GameObject go = new GameObject("Zombie" + i);
            go.SetActive(false);
            go.AddComponent<WaypointsEnemyMover>();
            BaseEnemy zombie = go.AddComponent<BaseEnemy>();
            zombie.maxHealth = 50;
            go.SetActive(true);
            zombies.Add(zombie);
        }
        // One frame at 60 per second lets Unity call Start on each new zombie before the tests
        // damage it.
        EngineLoop.Step(1f / 60f);
        return zombies;
    }

    static void Kill(BaseEnemy enemy)
    {
        // 1000 damage is far above the 50 health these zombies get, so a single call kills.
        enemy.TakeDamage(1000, new DamageExtraInfomation());
    }

    static void BossDies()
    {
        // The boss is never activated: only its death event is raised, and no boss object joins
        // the field.
        GameObject go = new GameObject("Boss");
        go.SetActive(false);
        EventManager.Instance.TriggerEvent(new OnEnemyDead { deadEnemy = go.AddComponent<BaseBoss>() });
    }

    // The go-to-quest button of the shop stone's popup.
    static void BuyStone(InfinityGauntletManager gauntlet)
    {
        // Clicking twice charges once, as BuyingTheShopStoneCostsItsRubiesOnce shows.
        gauntlet.GetInfinityQuestInfor(InfinityQuestType.BuyOnShop).OnClickButtonGoQuest();
    }

    // Every stone but the combo one: the kills deal the 150 damage too.
    static void FiveStones(InfinityGauntletManager gauntlet)
    {
        Pool();
        // Three kills complete the zombie goal of 2 and, at 50 health each, the 150 damage goal.
        Zombies(3).ForEach(Kill);
        BossDies();
        // Exactly the stone's price of 500, so the purchase leaves 0 rubies.
        MoneySystem.Instance.AddRubys(500);
        BuyStone(gauntlet);
        // Two mole events meet the mole goal of 2.
        EventManager.Instance.TriggerEvent(new OnMiniGameRatFightZombieDead());
        EventManager.Instance.TriggerEvent(new OnMiniGameRatFightZombieDead());
    }

    static void AllStones(InfinityGauntletManager gauntlet)
    {
        FiveStones(gauntlet);
        // An amount of 1 meets the combo goal of 1 and gives the sixth stone.
        EventManager.Instance.TriggerEvent(new OnComboModeReached { amount = 1 });
    }

    // The level's wave holding these enemies, and the gauntlet button of the level's menu.
    static GameObject GauntletButtonOver(List<BaseEnemy> field)
    {
        // The manager is built inactive so waveRoot is set before it starts.
        GameObject level = new GameObject("GamePlayManager");
        level.SetActive(false);
        GamePlayManager manager = level.AddComponent<GamePlayManager>();
        manager.waveRoot = level.AddComponent<WaveRoot>();
        // The same list object is handed over, so enemies a test inserts into it afterwards are
        // still seen by the button.
        manager.waveRoot.ActiveZombies = field;
        // The button reaches the level through Finder.gamePlayerManager.
        new GameObject("Finder").AddComponent<Finder>().gamePlayerManager = manager;

        GameObject go = new GameObject("ButtonUseGauntlet");
        // Kept inactive until its text field is set, then started by one frame step. A button with
        // no use left hides itself on that step, as WithNoUseLeftTheGauntletButtonIsHidden checks.
        go.SetActive(false);
        go.AddComponent<Button>();
        go.AddComponent<ButtonUseGauntlet>().textTimeUseLefts = Make.Text("Text", go.transform, "");
        go.SetActive(true);
        EngineLoop.Step(1f / 60f);
        return go;
    }

    [Fact]
    public void AQuestReachingItsGoalGivesItsStone()
    {
        Game.Fresh();
        InfinityGauntletManager gauntlet = Gauntlet();
        Pool();
        List<BaseEnemy> zombies = Zombies(2);

        // One kill of the goal's two leaves the quest open.
        Kill(zombies[0]);
        Assert.False(gauntlet.IsQuestCompleted(InfinityQuestType.KillTotalZombie));
        Kill(zombies[1]);

        Assert.True(gauntlet.IsQuestCompleted(InfinityQuestType.KillTotalZombie));
        // Only the zombie stone: two zombies of 50 health deal 100 damage, short of 150, and no
        // other event is raised.
        Assert.Equal(1, gauntlet.GetTotalStones());
    }

    [Fact]
    public void DamageDealtToZombiesCountsForTheDamageStone()
    {
        Game.Fresh();
        InfinityGauntletManager gauntlet = Gauntlet();
        Pool();
        List<BaseEnemy> zombies = Zombies(3);

        // Three hits of 40 make 120, under 150. The kills then add the 10 health each zombie has
        // left, reaching 150.
        zombies.ForEach(zombie => zombie.TakeDamage(40, new DamageExtraInfomation()));
        Assert.False(gauntlet.IsQuestCompleted(InfinityQuestType.SpendTotalDamage));
        zombies.ForEach(Kill);

        Assert.True(gauntlet.IsQuestCompleted(InfinityQuestType.SpendTotalDamage));
    }

    [Fact]
    public void BossDeathsCountForTheBossStoneAndNotForTheZombieStone()
    {
        Game.Fresh();
        InfinityGauntletManager gauntlet = Gauntlet();

        // Two boss deaths against a goal of 1, and none of them should reach the zombie count.
        BossDies();
        BossDies();

        Assert.True(gauntlet.IsQuestCompleted(InfinityQuestType.KillTotalBoss));
        Assert.False(gauntlet.IsQuestCompleted(InfinityQuestType.KillTotalZombie));
    }

    [Fact]
    public void QuestsStandStillWhileTheRemoteSettingsTurnTheModeOff()
    {
        Game.Fresh();
        string remote = Path.Combine(Path.GetTempPath(), "tests_remote_settings_gauntlet.json");
        // The file turns the mode off and is pointed to before the manager and the settings object
        // are made.
        File.WriteAllText(remote, "{\"infinity_mode_enable\":false}");
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", remote);
        try
        {
            InfinityGauntletManager gauntlet = Gauntlet();

            BossDies();

            Assert.False(gauntlet.IsQuestCompleted(InfinityQuestType.KillTotalBoss));
        }
        finally
        {
            // Cleared in finally so later tests read the default settings, even if an assertion
            // fails.
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", null);
        }
    }

    [Fact]
    public void StoneProgressIsSavedAndSurvivesARestart()
    {
        Game.Fresh();
        Gauntlet();
        // The first of the two mole events, saved before the restart.
        EventManager.Instance.TriggerEvent(new OnMiniGameRatFightZombieDead());
        PlayerPrefs.Save();

        // The engine reset and the reload of the saved file stand for a restart. Only the event
        // saved before it plus this second one reach the goal of 2.
        EngineLoop.Reset();
        PlayerPrefs.Reload();
        InfinityGauntletManager gauntlet = Gauntlet();
        EventManager.Instance.TriggerEvent(new OnMiniGameRatFightZombieDead());

        Assert.True(gauntlet.IsQuestCompleted(InfinityQuestType.WhackTotalMole));
    }

    [Fact]
    public void TheSixthStoneGivesTheGauntletItsUses()
    {
        Game.Fresh();
        InfinityGauntletManager gauntlet = Gauntlet(times: 3);
        // Five stones give no use yet: the uses only come with the sixth stone.
        FiveStones(gauntlet);
        Assert.Equal(5, gauntlet.GetTotalStones());
        Assert.Equal(0, gauntlet.GetGauntletTimesLeft());

        EventManager.Instance.TriggerEvent(new OnComboModeReached { amount = 1 });

        Assert.Equal(InfinityGauntletManager.TOTAL_STONES, gauntlet.GetTotalStones());
        // The uses equal the times given to Gauntlet.
        Assert.Equal(3, gauntlet.GetGauntletTimesLeft());
    }

    [Fact]
    public void UsingTheGauntletSpendsAUseAndKillsEverySecondZombieButNoBoss()
    {
        Game.Fresh();
        InfinityGauntletManager gauntlet = Gauntlet(times: 3);
        // Worked case: the field becomes zombie 0, boss, zombie 1, zombie 2, zombie 3. The
        // expected deaths are zombie 0 and zombie 2, so the boss is skipped and is not counted
        // when every second zombie is taken.
        AllStones(gauntlet);
        List<BaseEnemy> zombies = Zombies(4);
        // A copy, so the boss goes into the field only and zombies keeps the four zombies in
        // order.
        List<BaseEnemy> field = new List<BaseEnemy>(zombies);
        GameObject button = GauntletButtonOver(field);
        new GameObject("Main Camera").AddComponent<Camera>();
        GameObject boss = new GameObject("Boss");
        boss.SetActive(false);
        boss.AddComponent<WaypointsEnemyMover>();
        field.Insert(1, boss.AddComponent<BaseBoss>());
        boss.SetActive(true);
        List<BaseEnemy> dead = new List<BaseEnemy>();
        // Held in a variable so the same delegate can be removed right after the click, and later
        // deaths are not recorded.
        Action<OnEnemyDead> onDead = e => dead.Add(e.deadEnemy);
        EventManager.Instance.AddListener(onDead);

        Assert.True(Phone.Click("ButtonUseGauntlet"));
        EventManager.Instance.RemoveListener(onDead);

        Assert.Equal(new[] { zombies[0], zombies[2] }, dead);
        Assert.Equal(2, gauntlet.GetGauntletTimesLeft());
        // 3 uses minus the one spent gives 2, and the button's text shows the new count.
        Assert.Equal("2", button.GetComponentInChildren<TextMeshProUGUI>().text);
    }

    [Fact]
    public void TheLastUseHidesTheGauntletButton()
    {
        Game.Fresh();
        // A single use, so the first click spends the last one.
        InfinityGauntletManager gauntlet = Gauntlet(times: 1);
        AllStones(gauntlet);
        GameObject button = GauntletButtonOver(new List<BaseEnemy>());

        Assert.True(Phone.Click("ButtonUseGauntlet"));

        Assert.Equal(0, gauntlet.GetGauntletTimesLeft());
        Assert.False(button.activeSelf);
        // Click gives false once the button is hidden.
        Assert.False(Phone.Click("ButtonUseGauntlet"));
    }

    [Fact]
    public void WithNoUseLeftTheGauntletButtonIsHidden()
    {
        Game.Fresh();
        // No stones, so no uses, and the button hides itself during the frame step in
        // GauntletButtonOver.
        InfinityGauntletManager gauntlet = Gauntlet();
        GameObject button = GauntletButtonOver(new List<BaseEnemy>());

        Assert.False(button.activeSelf);
        Assert.False(Phone.Click("ButtonUseGauntlet"));
        Assert.Equal(0, gauntlet.GetGauntletTimesLeft());
    }

    [Fact]
    public void BuyingTheShopStoneCostsItsRubiesOnce()
    {
        Game.Fresh();
        InfinityGauntletManager gauntlet = Gauntlet();
        int bought = 0;
        gauntlet.OnBuyStone += () => bought++;
        // 1200 rubies would pay for two stones, so a second charge would show in the total.
        MoneySystem.Instance.AddRubys(1200);

        BuyStone(gauntlet);
        BuyStone(gauntlet);

        Assert.True(gauntlet.IsQuestCompleted(InfinityQuestType.BuyOnShop));
        Assert.Equal(700, MoneySystem.Instance.GetCurrentRubys());
        // OnBuyStone is raised once for the two clicks.
        Assert.Equal(1, bought);
    }

    [Fact]
    public void BuyingTheShopStoneWithoutEnoughRubiesIsRefusedAndOpensTheBank()
    {
        Game.Fresh();
        SceneManager.LoadScene("MainMenu");
        Phone.Run(0.1f);
        // A bare bank menu prefab is added to the menu manager so the refused purchase has a bank
        // to open.
        GameObject prefab = new GameObject("BankMenu");
        prefab.SetActive(false);
        BankMenu bank = prefab.AddComponent<BankMenu>();
        bank.topBarMenu = MainMenuScene.TopBar(prefab.transform);
        bank.btnFreeRuby = Make.Button("ButtonFreeRuby", prefab.transform);
        bank.purchaseButtons = new IAPButton[0];
        MenuManager.Instance.menuPrefabs.Add(bank);
        InfinityGauntletManager gauntlet = Gauntlet();
        // One ruby below the price of 500.
        MoneySystem.Instance.AddRubys(499);

        BuyStone(gauntlet);

        Assert.False(gauntlet.IsQuestCompleted(InfinityQuestType.BuyOnShop));
        Assert.Equal(499, MoneySystem.Instance.GetCurrentRubys());
        Assert.NotNull(BankMenu.Instance);
    }

    // From the main menu's gauntlet button: the shop stone's popup opens the bank while the rubies fall short, and buys
    // the stone once they are enough; the gauntlet menu counts it.
    [Fact]
    public void TheGauntletMenuSendsToTheBankForTooFewRubiesThenBuysTheShopStone()
    {
        Game.Fresh();
        BankJobTests.OpenMainMenu();
        // 499 is one short of the price. The later single ruby brings it to exactly 500, so the
        // purchase leaves 0.
        MoneySystem.Instance.AddRubys(499);
        Assert.True(Phone.Click("ButtonGauntletStatus"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonStoneBuyOnShop"));
        Phone.Run(1);

        Assert.True(Phone.Click("ButtonGoQuest"));
        Phone.Run(1);
        Assert.True(Game.Shown<BankMenu>());
        Assert.Equal(0, InfinityGauntletManager.Instance.GetTotalStones());
        Assert.Equal(499, MoneySystem.Instance.GetCurrentRubys());

        // Leaves the bank and returns to the stone's popup, whose go-quest button is clicked
        // again.
        Assert.True(Phone.Click("ButtonLeft"));
        Phone.Run(1.5f);
        MoneySystem.Instance.AddRubys(1);
        Assert.True(Phone.Click("ButtonGoQuest"));
        Phone.Run(1);

        Assert.True(Game.Shown<InfinityGauntletMenu>());
        // Only the shop stone is found, so the count reads 1 of 6.
        Assert.Equal("1/6", InfinityGauntletMenu.Instance.textTotalStones.text);
        Assert.Equal(0, MoneySystem.Instance.GetCurrentRubys());
        Assert.Empty(EngineLoop.Exceptions);
    }

    // From the quest list over the gauntlet menu: the shop stone bought there, the other five found before; back on the
    // gauntlet menu, the count and the stone show it.
    [Fact]
    public void TheShopStoneBoughtFromTheQuestListShowsOnTheGauntletMenu()
    {
        Game.Fresh();
        // Progress of 500000 is saved for the five other quests, far above any goal. BuyOnShop is
        // left out, so the shop stone is the only one to buy.
        foreach (string quest in new[] { "KillTotalZombie", "KillTotalBoss", "SpendTotalDamage", "WhackTotalMole", "FinishComboMode" })
            PlayerPrefsManager.SetString("infinity_quest_" + quest, "{\"Progress\":500000}");
        BankJobTests.OpenMainMenu();
        // Exactly the stone's price.
        MoneySystem.Instance.AddRubys(500);
        Assert.True(Phone.Click("ButtonGauntletStatus"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonInformation"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonCloseIntroduce"));
        Phone.Run(0.5f);

        Assert.True(Phone.Click("ButtonItemGoQuest"));
        Phone.Run(1);
        // Back leaves the quest list for the gauntlet menu, which must show the new stone.
        Phone.Back();
        Phone.Run(1);

        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal("6/6", InfinityGauntletMenu.Instance.textTotalStones.text);
        // Phone.Screen text: the shop stone's button shows FOUND.
        Assert.Contains("ButtonStoneBuyOnShop [button]\n        Text \"FOUND\"", Phone.Screen());
    }

    [Fact]
    public void AGauntletButtonHiddenWithNoUseLeftWorksWhenShownAgainWithUses()
    {
        Game.Fresh();
        InfinityGauntletManager gauntlet = Gauntlet();
        GameObject button = GauntletButtonOver(new List<BaseEnemy>());
        // Hidden while no use is left, before any stone is found.
        Assert.False(button.activeSelf);

        AllStones(gauntlet);
        // Shown again by hand once the uses exist. The click must then work and spend one of the
        // default three uses.
        button.SetActive(true);
        Assert.True(Phone.Click("ButtonUseGauntlet"));

        Assert.Equal(2, gauntlet.GetGauntletTimesLeft());
        Assert.Equal("2", button.GetComponentInChildren<TextMeshProUGUI>().text);
    }
}
