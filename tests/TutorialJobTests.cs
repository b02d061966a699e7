/*
 * Drives the tutorial through the phone helpers and checks both the step on screen and the flags
 * saved in PlayerPrefs. Step finds the one BaseTut present, Follow checks its name and clicks the
 * button it points at, and Learned reads the saved flag for one tutorial type. The saved chain
 * index shows how far the menu chains have got: 1 after the stage, level and start steps, 2 after
 * the AK unlock, 3 after the equip and upgrade. Restart saves and reloads the prefs around an
 * engine reset, so a test can check what lasts into the next launch.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tutorial of a first open: the intro level (story dialogue, fire, grenade, rescue), saved as passed once won,
// then the main menu's steps (stage, level, start; the AK picked, unlocked, bought, equipped and upgraded), each
// step learned only by the press of what it points at.
public class TutorialJobTests
{
    // The step shown under the tutorial manager, or null.
    static BaseTut Step()
    {
        // SingleOrDefault throws if two steps exist at once, so each call also checks that steps
        // never overlap; with no step it returns null.
        return Object.FindObjectsOfType<BaseTut>().SingleOrDefault();
    }

    // The step named is shown: the player presses the button it points at.
    static void Follow(string step)
    {
        // The null-conditional makes a missing step fail as a name mismatch instead of a null
        // reference; the cast that follows requires the step to be a ButtonTut.
        Assert.Equal(step, Step()?.name);
        Assert.True(Phone.Click(((ButtonTut)Step()).button.name));
        Phone.Run(1);
    }

    // The line of the story dialogue: a first click shows it whole, the second closes it.
    static string ReadLine()
    {
        TextMeshProUGUI line = Object.FindObjectOfType<DialogScript>().txtDialog;
        Assert.True(Phone.Click("ButtonDialogue"));
        // After the first click the visible character count equals the laid-out count, which shows
        // the whole line is revealed and the dialogue is still open.
        Assert.Equal(line.textInfo.characterCount, line.maxVisibleCharacters);
        Assert.True(Phone.Click("ButtonDialogue"));
        return line.text;
    }

    // The phone closes the game and opens it again on the same save.
    static void Restart()
    {
        // Saving before the reset keeps what the run wrote, and reloading after it reads the prefs
        // back the way a new launch would.
        PlayerPrefs.Save();
        EngineLoop.Reset();
        PlayerPrefs.Reload();
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        Phone.Run(15);
    }

    static int Learned(TUT_TYPE type)
    {
        // The key joins the prefix with the enum name, for example TUT_COMPLETED_USE_GRENADE; the
        // tests expect 1 once learned and 0 before.
        return PlayerPrefsManager.GetInt("TUT_COMPLETED_" + type);
    }

    [Fact]
    public void AFreshSaveLearnsEachStepByItsActionPassesTheIntroAndTheSecondStartOpensTheMainMenu()
    {
        Game.Fresh();
        SceneManager.LoadScene("Splash");
        Phone.Run(13);
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Assert.Equal("They are coming up the road!", ReadLine());
        Phone.Run(3);
        Assert.Equal("Hold the wall until help comes.", ReadLine());
        Phone.Run(1.5f);

        // The weapon step is learned by a tap on the play area rather than by a button, so Follow
        // cannot be used for it.
        Assert.Equal("TutUseWeapon", Step()?.name);
        Phone.Tap(960f, 700f);
        Phone.Run(0.5f);
        Assert.Null(Step());
        Game.TapZombies(5);
        Assert.Equal("TutUseGrenade", Step()?.name);
        // Dragging from one screen point to another throws the grenade, and that alone records the
        // grenade step as learned.
        Phone.Drag(1800f, 160f, 960f, 700f);
        Phone.Run(1);
        Assert.Equal(1, Learned(TUT_TYPE.USE_GRENADE));
        Phone.Run(2);
        // Enemies must be present first, so that the empty check after the rescue shows the rescue
        // clearing them.
        Assert.NotEmpty(Object.FindObjectsOfType<BaseEnemy>());
        Follow("TutRescue");
        Assert.Empty(Object.FindObjectsOfType<BaseEnemy>());
        Game.TapZombies(20);
        Phone.Run(8);
        Assert.True(Game.Shown<VictoryMenu>());
        Assert.True(PlayerPrefsManager.IsPassIntro());

        Assert.True(Phone.Click("ButtonMenu"));
        Phone.Run(10);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Follow("TutStage");
        Follow("TutLevel");
        Follow("TutStart");
        // The stage, level and start steps form the first chain, and finishing all three raises
        // the saved chain index to 1.
        Assert.Equal(1, PlayerPrefsManager.GetTutChainIndex());

        // The intro was saved as passed, so the relaunch goes straight to the main menu.
        Restart();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Game.Shown<MainMenu>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AMenuStepPointsAtItsButtonAndIsLearnedByThatButtonOnly()
    {
        Game.Fresh();
        PlayerPrefsManager.SetPassIntro(true);
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.Equal("TutStage", Step()?.name);
        Assert.Equal("ButtonStage1", ((ButtonTut)Step()).button.name);

        // Moving to another page and back must not count as learning: the stage step comes back
        // and its flag stays 0.
        Assert.True(Phone.Click("ButtonLeft"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonBack"));
        Phone.Run(1);
        Assert.Equal("TutStage", Step()?.name);
        Assert.Equal(0, Learned(TUT_TYPE.STAGE_BUTTON));

        Follow("TutStage");
        Assert.Equal(1, Learned(TUT_TYPE.STAGE_BUTTON));
        Assert.Equal("TutLevel", Step()?.name);
        // Learning one step does not advance the chain index; only the last step of the chain
        // does.
        Assert.Equal(0, PlayerPrefsManager.GetTutChainIndex());
    }

    // The equip menu of stage 1 level 1, opened from the map in a new main menu.
    static void OpenEquip()
    {
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Game.OpenLevel1();
    }

    [Fact]
    public void TheAKStepsWaitForTheGoldToUnlockItAndTheNextVisitEquipsAndUpgradesIt()
    {
        Game.Fresh();
        PlayerPrefsManager.SetPassIntro(true);
        PlayerPrefsManager.SetTutChainIndex(1);
        // 1499 gold is one short of the 1500 the AK unlock takes (buying leaves exactly 0 below),
        // so no step is offered.
        MoneySystem.Instance.AddGolds(1499);
        OpenEquip();
        Assert.Null(Step());

        MoneySystem.Instance.AddGolds(1);
        OpenEquip();
        Follow("TutAK47");
        Follow("TutUnlock");
        Follow("TutBuy");
        Assert.Null(Step());
        Assert.Equal(1, PlayerPrefsManager.GetInt("AK47_UNLOCK"));
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(2, PlayerPrefsManager.GetTutChainIndex());

        MoneySystem.Instance.AddGolds(2000);
        // With the AK unlocked and gold to spend, the next visit runs the second chain: pick,
        // equip, upgrade and buy.
        OpenEquip();
        Follow("TutAK47");
        Follow("TutEquip");
        Follow("TutUpgrade");
        Follow("TutBuy");
        Assert.Contains(WEAPON_TYPE.AK47, PlayerPrefsManager.GetEquipedWeapon());
        Assert.Equal(1, PlayerPrefsManager.GetInt("AK47_LEVEL"));
        Assert.Equal(3, PlayerPrefsManager.GetTutChainIndex());

        // After chain 3 the equip menu offers no step at all.
        OpenEquip();
        Assert.Null(Step());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void InALevelTheFirstShotLearnsTheWeaponStepAndAHitTo30PercentCallsTheRescueStepItsButtonLearns()
    {
        Game.Fresh();
        PlayerPrefsManager.SetCanUseMissileSupportStatus(true);
        Game.StartLevel();
        Phone.Run(1);
        Assert.Equal("TutUseWeapon", Step()?.name);
        Phone.Tap(960f, 700f);
        Phone.Run(0.5f);
        Assert.Null(Step());
        Assert.Equal(1, Learned(TUT_TYPE.USE_WEAPON));

        PlayerController player = Finder.Instance.playerController;
        // Half health calls no step while 30 percent does, so the threshold for the rescue step
        // lies between the two.
        player.Health = player.maxHealth * 0.5f;
        Phone.Run(0.5f);
        Assert.Null(Step());
        player.Health = player.maxHealth * 0.3f;
        Phone.Run(0.5f);
        Follow("TutRescue");
        Assert.Null(Step());
        Assert.Equal(1, Learned(TUT_TYPE.RESCUE_BUTTON));
    }

    [Fact]
    public void AnIntroLostIsNotPassedAndTheNextStartPlaysItAgain()
    {
        Game.Fresh();
        SceneManager.LoadScene("Tutorial");
        Phone.Run(8);
        // A game over forced partway through the intro must leave it unpassed, so the next launch
        // plays it again.
        Finder.Instance.gamePlayerManager.MakeGameOver();
        Phone.Run(2);
        Assert.False(PlayerPrefsManager.IsPassIntro());

        Restart();
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheBackKeyInALevelLeavesTheMenuStepsToCome()
    {
        Game.Fresh();
        PlayerPrefsManager.SetPassIntro(true);
        PlayerPrefsManager.SetTutChainIndex(1);
        Game.StartLevel();

        Phone.Back();
        Phone.Run(1);

        // Leaving a level with the back key keeps chain index 1, so the AK steps still come on the
        // next menu visit.
        Assert.Equal(1, PlayerPrefsManager.GetTutChainIndex());
    }

    [Fact]
    public void TheBackKeyOverAMenuStepSkipsItsChainForTheNext()
    {
        Game.Fresh();
        PlayerPrefsManager.SetPassIntro(true);
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.Equal("TutStage", Step()?.name);

        // Answering No to the back-key dialog removes the stage step and moves the chain index to
        // 1 without the level and start steps.
        Phone.Back();
        Assert.True(Phone.Click("ButtonNo"));
        Phone.Run(1);
        Assert.Null(Step());
        Assert.Equal(1, PlayerPrefsManager.GetTutChainIndex());

        MoneySystem.Instance.AddGolds(1500);
        Game.OpenLevel1();
        // With the 1500 gold the AK unlock needs, the skipped chain's successor shows its first
        // step.
        Assert.Equal("TutAK47", Step()?.name);
    }
}
