/*
 * Starts boss levels from the map and then attacks the boss: by taps at its screen point, by
 * direct TakeDamage calls, or by rewriting its phase data. It samples positions, animator states
 * and spawned objects once per step of Phone.Run. Boss health is read from the gameplay menu's
 * health bar fill. The assertions treat that fill as remaining over maximum: 2100 damage leaving
 * Trump at 0.3 fits a maximum of 3000. Boss<T> looks bosses up by generic type; Find matches a
 * runtime Type exactly, so it can take the types given by InlineData.
 */
using System;
using System.Linq;
using Spine.Unity;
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
        // Stage stage-1 complete and level 9 complete make level 10 of that stage the next level
        // on the map. The 11 seconds after start cover the count-down, so the boss is in when the
        // test begins.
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

    /// <summary>
    /// GetType() == type accepts only that exact class, never a subclass. FindObjectsOfType leaves
    /// destroyed objects out, so this returns null once the boss is gone.
    /// </summary>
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

        // Taps at most 120 times, every 0.5 seconds over up to 60 seconds. The boss's screen point
        // is taken again on each pass because the boss moves. The loop ends early once Find no
        // longer sees the boss.
        for (float t = 0f; t < 60f && Find(bossType) != null; t += 0.5f)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(Find(bossType).transform.position);
            Phone.Tap(screen.x, screen.y);
            Phone.Run(0.5f);
        }
        // The extra 10 seconds let the dead script play and the victory menu open before the
        // checks.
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
        // 2100 damage leaves exactly 0.3 of the bar, the health at which this test expects Trump
        // to come close.
        boss.TakeDamage(2100f, null);
        Assert.Equal(0.3f, BossHealth(), 3);
        // The lowest y reached is taken as how close Trump came. It must reach -2.5, compared to
        // one decimal place.
        float closest = float.MaxValue;
        bool offered = false;

        for (float t = 0f; t < 60f && !Game.Shown<GameOverMenu>(); t += 0.5f)
        {
            closest = Mathf.Min(closest, boss.transform.position.y);
            // The flag is ORed over every sample, so a revive menu shown for even one sample fails
            // the test.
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
        // 2070 damage leaves 930 of 3000, a fill of 0.31, just above the 0.3 threshold, so Trump
        // should still stay above y 1.
        boss.TakeDamage(2070f, null);
        float closest = float.MaxValue;

        for (float t = 0f; t < 15f; t += 0.5f)
        {
            closest = Mathf.Min(closest, boss.transform.position.y);
            Phone.Run(0.5f);
        }

        Assert.True(closest > 1f);
        // The shield below its maximum is what shows a thrown projectile reached the player.
        Assert.True(Finder.Instance.playerController.Shield < Finder.Instance.playerController.MaxShield);
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
    }

    // His clip of the throw loops at the attack's rate: each time round he throws money, so an attack throws many times.
    [Fact]
    public void TrumpsThrowingAttackThrowsMoneyEachTimeItsClipLoops()
    {
        Game.Fresh();
        StartBossLevel(1);
        // Each frame's projectiles are compared with the previous frame's list, so every
        // projectile is counted once, in the frame it appears. 60 × 12 frames at 1/60 seconds each
        // make 12 seconds.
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
        // 1500 damage puts the hulk into the health phase that has the rush. The loop then waits
        // in 0.25-second steps, for up to 30 seconds, for the rush_attack_start state.
        boss.TakeDamage(1500f, null);
        for (float t = 0f; t < 30f && !animator.GetCurrentAnimatorStateInfo(0).IsName("rush_attack_start"); t += 0.25f)
            Phone.Run(0.25f);
        // The shield is recorded at the rush's start. An unchanged shield afterwards shows the
        // rush never hit.
        float shield = Finder.Instance.playerController.Shield;

        // Exactly stunRequireDamage is dealt, the least damage that should stun him.
        boss.TakeDamage(boss.stunRequireDamage, null);
        Phone.Run(3);

        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("stun"));
        // Staying above y 3 shows he stopped where the rush began and did not run on toward the
        // player.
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
        // The extra 10 seconds give Dr Alien time to summon his first ally.
        Phone.Run(10);
        BossAllyBloodDevil ally = Boss<BossAllyBloodDevil>();
        Assert.NotNull(ally);
        Assert.True(ally.IsActived);

        ally.TakeDamage(ally.maxHealth, null);
        Phone.Run(8);

        // The ally's death leaves Dr Alien at 0.85 of his bar, a cost of 0.15, and the level goes
        // on.
        Assert.Equal(0.85f, BossHealth(), 3);
        Assert.NotNull(Boss<BossDrAlien>());
        Assert.True(Finder.Instance.gamePlayerManager.IsPlaying());
        Assert.False(Game.Shown<VictoryMenu>());
    }

    [Fact]
    public void DrAlienKilledWhileFrozenStillWalksToHisDeathAndTheLevelIsWon()
    {
        Game.Fresh();
        StartBossLevel(5);
        BossDrAlien boss = Boss<BossDrAlien>();

        // He is killed 0.5 seconds into a 3-second freeze. The 15 seconds cover both the rest of
        // the freeze and his walk to the death spot.
        boss.Freeze(3f);
        Phone.Run(0.5f);
        boss.TakeDamage(boss.maxHealth, null);
        Phone.Run(15);

        Assert.NotNull(Find(typeof(BossAlienDeadScript)));
        Assert.True(Game.Shown<VictoryMenu>());
    }

    // Killed far from his death spot, the attack that was due does not take his walk there back.
    [Fact]
    public void DrAlienKilledAwayFromTheMiddleStillWalksToHisDeathAndTheLevelIsWon()
    {
        Game.Fresh();
        StartBossLevel(5);
        BossDrAlien boss = Boss<BossDrAlien>();
        Phone.Run(3);
        // Steps frame by frame, for at most 10 seconds, until he is at least 3 units from x = 0,
        // so the kill happens away from the middle.
        for (float t = 0f; t < 10f && Mathf.Abs(boss.transform.position.x) < 3f; t += 1f / 60f)
            Phone.Run(1f / 60f);

        boss.TakeDamage(boss.maxHealth, null);
        Phone.Run(15);

        Assert.NotNull(Find(typeof(BossAlienDeadScript)));
        Assert.True(Game.Shown<VictoryMenu>());
    }

    [Fact]
    public void TheHulkStunnedWhileHeRunsWalksOnAtHisOwnSpeed()
    {
        Game.Fresh();
        StartBossLevel(2);
        Boss02HulkMilitary boss = Boss<Boss02HulkMilitary>();
        boss.TakeDamage(1500f, null);
        for (float t = 0f; t < 30f && !boss.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("rush_attack_start"); t += 0.25f)
            Phone.Run(0.25f);
        // 1.5 seconds into the rush he is below y 3, so the stun below lands mid-run and not at
        // the rush's start.
        Phone.Run(1.5f);
        Assert.True(boss.transform.position.y < 3f);

        boss.TakeDamage(boss.stunRequireDamage, null);
        Phone.Run(boss.stunDuration + 0.1f);
        Vector3 from = boss.transform.position;
        Phone.Run(0.25f);

        // The distance covered in 0.25 seconds after the stun must equal speed × 0.25 to one
        // decimal place, for example 1.0 at a speed of 4. That shows he resumed his own speed.
        Assert.Equal(boss.speed * 0.25f, Vector3.Distance(from, boss.transform.position), 1);
    }

    [Fact]
    public void TrumpKeepsThrowingWhileHeWalksHisThrowingPathAgain()
    {
        Game.Fresh();
        StartBossLevel(1);
        Animator animator = Boss<BossTrump>().GetComponent<Animator>();
        bool throwing = false, threw = false, walked = false;

        // 60 × 15 frames make 15 seconds. walked is read from the previous frame's throwing before
        // throwing is updated, so walked is set by any Move state that follows a throw loop, with
        // throwing carried across consecutive Move frames.
        for (int frame = 0; frame < 60 * 15; frame++)
        {
            AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
            walked |= throwing && state.IsName("Move");
            throwing = state.IsName("attack_throw_loop") || (throwing && state.IsName("Move"));
            threw |= throwing;
            Phone.Run(1f / 60f);
        }

        Assert.True(threw);
        Assert.False(walked);
    }

    [Fact]
    public void IronManPutsHisLaserAwayBeforeHisMissileRain()
    {
        Game.Fresh();
        StartBossLevel(3);
        BossIronManPhase phase = Boss<BossIronMan>().GetComponent<BossIronManPhase>();
        // Every phase is given one skill with chance 1, so the laser-then-missile-rain attack is
        // the only pick. PrepareSkillInfos runs after the change so it works from the new lists.
        foreach (BossIronManPhaseInfo info in phase.phaseInfos)
            info.skillInfos = new[] { new BossIronManSkillInfo { type = BossIronManSkill.Attack_Laser_then_Missile_Rain, chance = 1f } };
        phase.PrepareSkillInfos();

        // Waits up to 30 seconds for the first big missile. At that moment no laser effect may
        // still exist.
        for (float t = 0f; t < 30f && Object.FindObjectOfType<BossIronManMissileBig>() == null; t += 0.1f)
            Phone.Run(0.1f);

        Assert.NotNull(Object.FindObjectOfType<BossIronManMissileBig>());
        Assert.Null(Object.FindObjectOfType<BossIronManLaserEffect>());
    }

    // Dr Alien's third ally, Iron Man, walks sideways with his sideways walk, after an attack or a new path too.
    [Fact]
    public void DrAlienAllyIronManWalksSidewaysWithHisSidewaysWalk()
    {
        Game.Fresh();
        StartBossLevel(5);
        BossAllyIronMan ironMan = null;
        // Every 0.5 seconds, kills each active boss other than Dr Alien, so he summons his next
        // ally. This repeats for up to 60 seconds, until an Iron Man ally exists.
        for (float t = 0f; t < 60f && ironMan == null; t += 0.5f)
        {
            foreach (BaseBoss ally in Object.FindObjectsOfType<BaseBoss>())
                if (!(ally is BossDrAlien) && ally.IsActived)
                    ally.TakeDamage(ally.maxHealth, null);
            ironMan = Boss<BossAllyIronMan>();
            Phone.Run(0.5f);
        }
        string walk = "";
        // Records the name of each animation started on the Spine skeleton, so each frame's
        // movement can be paired with the walk then playing.
        ironMan.GetComponent<SkeletonAnimation>().AnimationState.Start += entry => walk = entry.Animation.Name;
        Vector3 last = ironMan.transform.position;
        int frames = 0, most = 0;

        for (int frame = 0; frame < 60 * 40; frame++)
        {
            Phone.Run(1f / 60f);
            // A frame counts as sideways when at least 0.8 of its unit movement is along x. A
            // frame without movement normalizes to zero and is never sideways. frames counts
            // consecutive sideways frames with "move" playing, and most ≤ 1 allows a single one.
            bool sideways = Mathf.Abs((ironMan.transform.position - last).normalized.x) >= 0.8f;
            last = ironMan.transform.position;
            frames = sideways && walk == "move" ? frames + 1 : 0;
            most = Mathf.Max(most, frames);
        }

        Assert.True(most <= 1);
    }
}
