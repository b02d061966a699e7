/*
 * Checks how GameQuestManager turns game events into quest progress and how a finished quest is
 * claimed. Events are raised directly through EventManager or GlobalEventsTrigger, and progress is
 * read back by quest id. Moved lists each quest above zero, so a test can prove an event moved one
 * quest and no other. Claims go through the main menu's quest menu, and their payout is read from
 * MoneySystem.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class QuestTests
{
    static BaseQuestInfoItem Quest(string id)
    {
        // Find returns null for an unknown id, so a misspelt id shows up as a null reference in
        // the assertion that uses it.
        return GameQuestManager.Instance.QuestItems.Find(quest => quest.id == id);
    }

    // The ids of the quests that have any progress.
    static string[] Moved()
    {
        // The ids come out in QuestItems order.
        return GameQuestManager.Instance.QuestItems.Where(quest => quest.GetCurrentProgress() > 0).Select(quest => quest.id).ToArray();
    }

    // An enemy as the dead enemy of OnEnemyDead (its object never woken).
    static T Enemy<T>() where T : BaseEnemy
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        // The concrete type decides which quest moves: BaseEnemy counts for kill_zombies and
        // BaseBoss for kill_bosses.
        return go.AddComponent<T>();
    }

    // The main menu's quest button opens the quest menu.
    static void OpenQuestMenu()
    {
        SceneManager.LoadScene("MainMenu");
        Phone.Run(0.1f);
        MainMenu.Instance.OnQuestButtonClick();
        Phone.Run(0.1f);
    }

    [Fact]
    public void AZombieDeathMovesTheZombieQuestAndNoOther()
    {
        Game.Fresh();
        GameQuestManager quests = GameQuestManager.Instance;
        EventManager.Instance.TriggerEvent(new OnEnemyDead { deadEnemy = Enemy<BaseEnemy>() });

        Assert.Equal(new[] { "kill_zombies" }, Moved());
        Assert.Equal(1, Quest("kill_zombies").GetCurrentProgress());
    }

    [Fact]
    public void ABossDeathMovesTheBossQuestAndNotTheZombieQuest()
    {
        Game.Fresh();
        GameQuestManager quests = GameQuestManager.Instance;
        EventManager.Instance.TriggerEvent(new OnEnemyDead { deadEnemy = Enemy<BaseBoss>() });

        // BaseBoss satisfies the BaseEnemy constraint of Enemy, yet only the boss quest moves.
        Assert.Equal(new[] { "kill_bosses" }, Moved());
    }

    [Fact]
    public void ALevelWonUnhurtCountsForBothLevelQuestsAndAHurtWinOnlyForOne()
    {
        Game.Fresh();
        GameQuestManager quests = GameQuestManager.Instance;
        GlobalEventsTrigger.TriggerEventOnPlayerCompleteStage(true);

        // With true, only complete_levels moves; the false call below also moves
        // complete_levels_without_hurt, giving 2 and 1.
        Assert.Equal(new[] { "complete_levels" }, Moved());

        GlobalEventsTrigger.TriggerEventOnPlayerCompleteStage(false);

        Assert.Equal(2, Quest("complete_levels").GetCurrentProgress());
        Assert.Equal(1, Quest("complete_levels_without_hurt").GetCurrentProgress());
    }

    [Fact]
    public void AMissileCallCountsOnceThoughItsEndIsRaisedToo()
    {
        Game.Fresh();
        GameQuestManager quests = GameQuestManager.Instance;
        // The start and the end of one missile call are both raised, and only one of the two
        // counts.
        EventManager.Instance.TriggerEvent(new OnSupportMissileCall { isCompleted = false });
        EventManager.Instance.TriggerEvent(new OnSupportMissileCall { isCompleted = true });

        Assert.Equal(1, Quest("call_missile_support").GetCurrentProgress());
    }

    [Fact]
    public void ProgressIsSavedAndSurvivesARestart()
    {
        Game.Fresh();
        GameQuestManager quests = GameQuestManager.Instance;
        GlobalEventsTrigger.TriggerEventOnReceiveGoldDrop();
        GlobalEventsTrigger.TriggerEventOnReceiveGoldDrop();
        // Saved before the reset so that the reload reads the stored progress.
        PlayerPrefs.Save();

        // Resetting the engine and reloading PlayerPrefs play the part of a restart; the progress
        // of 2 must come back from the saved prefs.
        EngineLoop.Reset();
        PlayerPrefs.Reload();

        Assert.Equal(2, Quest("collect_gold_drops").GetCurrentProgress());
    }

    [Fact]
    public void AFinishedQuestIsClaimedOnceAndPaysItsTargetsRewards()
    {
        Game.Fresh();
        GameQuestManager quests = GameQuestManager.Instance;
        EventManager.Instance.TriggerEvent(new OnEnemyDead { deadEnemy = Enemy<BaseBoss>() });
        // One boss kill already finishes a target of the boss quest.
        Assert.Equal(1, quests.GetCompletedQuestCount());
        OpenQuestMenu();

        Assert.True(Phone.Click("ButtonClaim"));
        Phone.Run(0.1f);

        // The boss quest's finished target pays 1000 gold and 5 rubies.
        Assert.Equal(1000, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(5, MoneySystem.Instance.GetCurrentRubys());
        Assert.Equal(0, quests.GetCompletedQuestCount());
        // A second click finds no claim button to press, and the balance stays at 1000.
        Assert.False(Phone.Click("ButtonClaim"));
        Assert.Equal(1000, MoneySystem.Instance.GetCurrentGolds());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AnUnfinishedQuestCannotBeClaimed()
    {
        Game.Fresh();
        GameQuestManager quests = GameQuestManager.Instance;
        EventManager.Instance.TriggerEvent(new OnEnemyDead { deadEnemy = Enemy<BaseEnemy>() });
        OpenQuestMenu();

        // Progress 1 is short of the first target, so there is no claim button and nothing is
        // paid.
        Assert.False(Phone.Click("ButtonClaim"));
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(1, Quest("kill_zombies").GetCurrentProgress());
    }
}
