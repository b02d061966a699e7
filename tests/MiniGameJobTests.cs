/*
 * Drives the zombie-tapping mini-game through its scenes and buttons as a player would, then
 * checks what it pays. StartFromMainMenu brings the game up from the main menu and closes its
 * intro. Shown, TapAt and TapShownZombies find the zombies above their holes and tap their screen
 * points. The tests then compare ScoreManager's CurrentPoint and MoneySystem's balances with the
 * number of taps the helpers counted. Every test begins with Game.Fresh, and a few work on one
 * component directly (ScoreManager, RewardManager, SortingLayerUtility) without playing a round.
 */
using System.Collections.Generic;
using System.Linq;
using KnockerGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MiniGameJobTests
{
    // The daily bonus starts the mini-game from the main menu; the player closes the intro and the count runs.
    static void StartFromMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
        Phone.Run(3);
        // The main menu is loaded first so the mini-game is entered from there, as the daily bonus
        // enters it, and not as the first scene.
        SceneLoader.Load("MiniGame", true);
        Phone.Run(8);
        // Phone.Click's result is asserted, so a missing intro button fails the test here at start
        // rather than later as a wrong score.
        Assert.True(Phone.Click("ButtonGoGetGold"));
        Phone.Run(6);
    }

    static Enemy[] Shown()
    {
        // A zombie counts as shown only when it is active and its local y is above 0, that is
        // risen out of its hole. A zombie still rising, say at y -0.8, is left out, and
        // AZombieStillBelowItsHoleCannotBeHit taps exactly such a zombie.
        return Object.FindObjectsOfType<Enemy>().Where(e => e.gameObject.activeInHierarchy && e.transform.localPosition.y > 0f).ToArray();
    }

    static void TapAt(Vector3 world)
    {
        // Phone.Tap takes screen coordinates, so the world position goes through the main camera
        // first; the z of the result is not used.
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Phone.Tap(screen.x, screen.y);
        // This 0.1 s run also paces TapShownZombies: each loop pass costs 0.1 s whether it taps
        // here or waits in the idle branch.
        Phone.Run(0.1f);
    }

    // Taps every zombie that stands above its hole for the given seconds; the number of taps.
    static int TapShownZombies(float seconds)
    {
        int taps = 0;
        // t counts game seconds in steps of 0.1, so 16 s gives about 160 passes. Each pass is
        // either one tap or one idle 0.1 s run.
        for (float t = 0f; t < seconds; t += 0.1f)
        {
            // Only the first shown zombie is tapped in a pass. A hit zombie that is still shown on
            // the next pass is tapped and counted again, so the tests' equality of taps with
            // enemyNumber holds only if a hit zombie drops out of Shown within 0.1 s.
            Enemy shown = Shown().FirstOrDefault();
            if (shown == null)
            {
                Phone.Run(0.1f);
                continue;
            }
            TapAt(shown.transform.position);
            taps++;
        }
        return taps;
    }

    [Fact]
    public void TappingZombiesWinsOneGiftThatIsPaidOnceThenTheMainMenuOpens()
    {
        Game.Fresh();
        // The balances are read after Game.Fresh and before play, so the final checks measure only
        // what this round paid.
        int golds = MoneySystem.Instance.GetCurrentGolds();
        int rubies = MoneySystem.Instance.GetCurrentRubys();
        StartFromMainMenu();
        Assert.Equal("MiniGame", SceneManager.GetActiveScene().name);

        // After 16 s of tapping, the 5 s run lets the round finish before the score is read.
        int taps = TapShownZombies(16f);
        Phone.Run(5);
        Point score = InstanceManager<ScoreManager>.Instance.CurrentPoint;
        // Five hits is the least the test treats as a win, matching
        // ALostGamePaysTheGoldOfItsHitsOnDone, where fewer than five lose.
        Assert.True(taps >= 5);
        // Each hit scores one zombie and ten gold: 12 taps must read enemyNumber 12 and goldNumber
        // 120.
        Assert.Equal(taps, score.enemyNumber);
        Assert.Equal(taps * 10, score.goldNumber);
        Assert.True(Phone.Click("ButtonDone"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonGift1"));
        // Once one gift box is picked the other takes no click, so a round pays at most one gift.
        Assert.False(Phone.Click("ButtonGift2"));
        // The 15 s run covers the gift's payout and the return to the main menu checked below.
        Phone.Run(15);

        // The first box holds the gold gift; the hits' gold is the loser's pay, a win pays the gift alone.
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(golds + 500, MoneySystem.Instance.GetCurrentGolds());
        // The gold gift leaves the rubies as they were.
        Assert.Equal(rubies, MoneySystem.Instance.GetCurrentRubys());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void NoTapsUntilTheClockEndsLosesPaysNoGiftAndReturnsToTheMainMenuOnce()
    {
        Game.Fresh();
        int golds = MoneySystem.Instance.GetCurrentGolds();
        StartFromMainMenu();
        // 25 s without a tap lets the clock run out. The round then stops time and shows a zombie
        // count of 0.
        Phone.Run(25);

        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("ZombieCount \"0\"", Phone.Screen());
        List<string> loaded = new List<string>();
        // The listener is added only after the round has ended, so it records just the scenes that
        // Done loads. Loading then MainMenu must each appear once; a second MainMenu load would
        // break the sequence check.
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        Assert.True(Phone.Click("ButtonDone"));
        Phone.Run(10);

        Assert.Equal(new[] { "Loading", "MainMenu" }, loaded);
        // Leaving must set timeScale back to 1, or the main menu would run with time stopped.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(golds, MoneySystem.Instance.GetCurrentGolds());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ALostGamePaysTheGoldOfItsHitsOnDone()
    {
        Game.Fresh();
        int golds = MoneySystem.Instance.GetCurrentGolds();
        StartFromMainMenu();
        // Only two seconds of tapping, to keep the hits under the five a win needs; the assertion
        // below checks that it did. A lost round pays taps * 10 gold on Done, so 3 hits pay 30.
        int taps = TapShownZombies(2f);
        Phone.Run(25);
        // The click's result is not asserted here; only the paid gold is checked.
        Phone.Click("ButtonDone");

        Assert.True(taps > 0 && taps < 5);
        Assert.Equal(golds + taps * 10, MoneySystem.Instance.GetCurrentGolds());
    }

    [Fact]
    public void AZombieCountsOnceHoweverOftenItIsTapped()
    {
        Game.Fresh();
        StartFromMainMenu();
        while (Shown().Length == 0)
            Phone.Run(0.1f);
        // The position is read once so both taps land on the same point, whatever the first hit
        // does to the zombie.
        Vector3 zombie = Shown()[0].transform.position;
        TapAt(zombie);
        TapAt(zombie);

        // Two taps on one zombie score one enemy.
        Assert.Equal(1, InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber);
    }

    [Fact]
    public void AZombieStillBelowItsHoleCannotBeHit()
    {
        Game.Fresh();
        StartFromMainMenu();
        Enemy rising = null;
        while (rising == null)
        {
            // Steps one frame (1/60 s) at a time, to catch a zombie while it is still rising, with
            // local y between -1.2 and -0.5, below the 0 that Shown requires.
            Phone.Run(1f / 60f);
            rising = Object.FindObjectsOfType<Enemy>().FirstOrDefault(e => e.gameObject.activeInHierarchy && e.transform.localPosition.y < -0.5f && e.transform.localPosition.y > -1.2f);
        }
        TapAt(rising.transform.position);

        Assert.Equal(0, InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber);
    }

    [Fact]
    public void AHostageTakesPointsButTheScoreNeverFallsBelowZero()
    {
        Game.Fresh();
        // The mini-game scene is loaded directly only to obtain its ScoreManager; no round is
        // played.
        SceneManager.LoadScene("MiniGame");
        Phone.Run(1);
        ScoreManager score = InstanceManager<ScoreManager>.Instance;
        score.AddPoint(new Point(1, 10));
        // Points add field by field and each total is held at zero or above: enemies 1 + -3 = -2
        // become 0, while gold 10 + -4 = 6 stays 6.
        score.AddPoint(new Point(-3, -4));

        Assert.Equal(0, score.CurrentPoint.enemyNumber);
        Assert.Equal(6, score.CurrentPoint.goldNumber);
    }

    [Fact]
    public void ARubyGiftPaysRubiesAndAHealthGiftNoMoney()
    {
        Game.Fresh();
        SceneManager.LoadScene("MiniGame");
        RewardManager rewards = InstanceManager<RewardManager>.Instance;
        // Index 1 of giftPrefabs is used as the ruby gift and index 2 as the health gift; each is
        // instantiated and its Reward component taken.
        Reward ruby = Object.Instantiate(rewards.giftPrefabs[1]).GetComponent<Reward>();
        Reward health = Object.Instantiate(rewards.giftPrefabs[2]).GetComponent<Reward>();
        Phone.Run(0.1f);
        int golds = MoneySystem.Instance.GetCurrentGolds();
        int rubies = MoneySystem.Instance.GetCurrentRubys();

        rewards.CurrentReward = ruby;
        // Assigning CurrentReward is what pays. The ruby gift adds 5 rubies; the health gift that
        // follows adds no gold and no more rubies.
        rewards.CurrentReward = health;

        Assert.Equal(rubies + 5, MoneySystem.Instance.GetCurrentRubys());
        Assert.Equal(golds, MoneySystem.Instance.GetCurrentGolds());
    }

    [Fact]
    public void PauseStopsTheClockUntilResumed()
    {
        Game.Fresh();
        StartFromMainMenu();
        Assert.True(Phone.Click("ButtonPause"));
        Phone.Run(5);
        Assert.Equal(0f, Time.timeScale);
        // While paused, 5 s pass and the clock still shows 19.
        Assert.Contains("Clock \"19\"", Phone.Screen());

        Assert.True(Phone.Click("ButtonResume"));
        Phone.Run(5);
        // After resume, the same 5 s take the clock from 19 to 14, one per second.
        Assert.Contains("Clock \"14\"", Phone.Screen());
    }

    [Fact]
    public void AWorldTextTakesTheSortingLayerAndOrderSetForIt()
    {
        Game.Fresh();
        GameObject go = new GameObject("Text");
        // The object is inactive while its components are added, so SortingLayerUtility only
        // starts once layerId is 7 and the object is switched on.
        go.SetActive(false);
        TMPro.TextMeshPro text = go.AddComponent<TMPro.TextMeshPro>();
        go.AddComponent<SortingLayerUtility>().layerId = 7;
        go.SetActive(true);
        Phone.Run(0.1f);

        Assert.Equal(7, text.sortingLayerID);
        // The test never sets an order, so the 100 checked here is what SortingLayerUtility holds
        // unless changed.
        Assert.Equal(100, text.sortingOrder);
    }
}
