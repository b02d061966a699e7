using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Boss levels: level 10 of stages 1 to 5 started from the map; the boss comes in when the count-down ends,
// shows its health bar, attacks in phases by its health, and on its death plays its dead script and the level is won;
// a boss that kills the player ends the level lost, with no revival offer; the hulk's rush, shot hard enough, stuns him.
public class BossJobTests
{
    // From the map, as a player whose save opens the stage's level 10.
    static void StartBossLevel(int stage)
    {
        PlayerPrefsManager.SetCompletedStage(stage - 1);
        PlayerPrefsManager.SetCompletedLevel(9);
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonStage" + stage));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonLevel10"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonStartGame"));
        Phone.Run(11);
    }

    static T Boss<T>() where T : BaseBoss
    {
        return Object.FindObjectOfType<T>();
    }

    static MonoBehaviour Find(Type type)
    {
        return Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType() == type);
    }

    static float BossHealth()
    {
        return Menu<GamePlayMenu>.Instance.uiBossHealthbar.healthBarImage.fillAmount;
    }

    [Theory]
    [InlineData(1, typeof(BossTrump), typeof(BossTrumpDeadScript))]
    [InlineData(2, typeof(Boss02HulkMilitary), typeof(EffectExpZombieBossDie))]
    [InlineData(3, typeof(BossIronMan), typeof(BossIronManDeadScript))]
    [InlineData(4, typeof(Boss04KrakenChild), typeof(BossKrakenDeadScript))]
    [InlineData(5, typeof(BossDrAlien), typeof(BossAlienDeadScript))]
    public void TappingTheBossUntilItDiesWinsTheBossLevel(int stage, Type bossType, Type deadScript)
    {
        Game.Fresh();
        StartBossLevel(stage);
        Assert.NotNull(Find(bossType));
        Assert.True(Menu<GamePlayMenu>.Instance.uiBossHealthbar.gameObject.activeInHierarchy);

        for (float t = 0f; t < 60f && Find(bossType) != null; t += 0.5f)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(Find(bossType).transform.position);
            Phone.Tap(screen.x, screen.y);
            Phone.Run(0.5f);
        }
        Phone.Run(10);

        Assert.Equal(0f, BossHealth());
        Assert.NotNull(Find(deadScript));
        Assert.True(Game.Shown<VictoryMenu>());
        Assert.Equal(stage, PlayerPrefsManager.GetCompletedStage());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AtThirtyPercentHealthTrumpComesCloseAndBeatsThePlayerToGameOverWithNoRevivalOffer()
    {
        Game.Fresh();
        StartBossLevel(1);
        BossTrump boss = Boss<BossTrump>();
        boss.TakeDamage(2100f, null);
        Assert.Equal(0.3f, BossHealth(), 3);
        float closest = float.MaxValue;
        bool offered = false;

        for (float t = 0f; t < 60f && !Game.Shown<GameOverMenu>(); t += 0.5f)
        {
            closest = Mathf.Min(closest, boss.transform.position.y);
            offered |= Game.Shown<ReviveMenu>();
            Phone.Run(0.5f);
        }

        Assert.Equal(-2.5f, closest, 1);
        Assert.Equal(0f, Finder.Instance.playerController.Health);
        Assert.True(Game.Shown<GameOverMenu>());
        Assert.False(offered);
        Assert.Equal(0, PlayerPrefsManager.GetCompletedStage());
    }

    [Fact]
    public void JustAboveThirtyPercentTrumpKeepsHisDistanceAndWhatHeThrowsHurtsThePlayer()
    {
        Game.Fresh();
        StartBossLevel(1);
        BossTrump boss = Boss<BossTrump>();
        boss.TakeDamage(2070f, null);
        float closest = float.MaxValue;

        for (float t = 0f; t < 15f; t += 0.5f)
        {
            closest = Mathf.Min(closest, boss.transform.position.y);
            Phone.Run(0.5f);
        }

        Assert.True(closest > 1f);
        Assert.True(Finder.Instance.playerController.Shield < Finder.Instance.playerController.MaxShield);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
    }

    // His clip of the throw loops at the attack's rate: each time round he throws money, so an attack throws many times.
    [Fact]
    public void TrumpsThrowingAttackThrowsMoneyEachTimeItsClipLoops()
    {
        Game.Fresh();
        StartBossLevel(1);
        ProjectileCurveDamageToPlayer[] flying = new ProjectileCurveDamageToPlayer[0];
        int throws = 0;

        for (int frame = 0; frame < 60 * 12; frame++)
        {
            ProjectileCurveDamageToPlayer[] now = Object.FindObjectsOfType<ProjectileCurveDamageToPlayer>();
            throws += now.Count(money => !flying.Contains(money));
            flying = now;
            Phone.Run(1f / 60f);
        }

        Assert.True(throws > 1);
    }

    [Fact]
    public void ShotHardEnoughWhileHeRushesTheHulkIsStunnedWhereHeIsAndDoesNotHitThePlayer()
    {
        Game.Fresh();
        StartBossLevel(2);
        Boss02HulkMilitary boss = Boss<Boss02HulkMilitary>();
        Animator animator = boss.GetComponent<Animator>();
        boss.TakeDamage(1500f, null);
        for (float t = 0f; t < 30f && !animator.GetCurrentAnimatorStateInfo(0).IsName("rush_attack_start"); t += 0.25f)
            Phone.Run(0.25f);
        float shield = Finder.Instance.playerController.Shield;

        boss.TakeDamage(boss.stunRequireDamage, null);
        Phone.Run(3);

        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("stun"));
        Assert.True(boss.transform.position.y > 3f);
        Assert.Equal(shield, Finder.Instance.playerController.Shield);
        Phone.Run(boss.stunDuration);
        Assert.False(animator.GetCurrentAnimatorStateInfo(0).IsName("stun"));
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
    }

    [Fact]
    public void AnAllyDrAlienSummonsCostsHimHealthWhenItDiesButDoesNotEndTheLevel()
    {
        Game.Fresh();
        StartBossLevel(5);
        Phone.Run(10);
        BossAllyBloodDevil ally = Boss<BossAllyBloodDevil>();
        Assert.NotNull(ally);
        Assert.True(ally.IsActived);

        ally.TakeDamage(ally.maxHealth, null);
        Phone.Run(8);

        Assert.Equal(0.85f, BossHealth(), 3);
        Assert.NotNull(Boss<BossDrAlien>());
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
        Assert.False(Game.Shown<VictoryMenu>());
    }
}
