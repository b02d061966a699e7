/*
 * Builds small level prefabs in code and plays them in the engine loop. Level assembles a WaveRoot
 * with one ZombieWave per count on a shared path, an optional boss spawner, and the pool, spawner
 * manager and menu that spawning needs. Play instantiates it and starts the first wave. The tests
 * then kill zombies through damage or a death event and check spawn positions, the wave index,
 * progress events and the completion callback. The remaining tests check the F9 and F10 keys on a
 * DOTweenPath with four waypoints, and that a rotating object moves along its own up axis.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

// A level's waves: zombies spawn on the wave's path, a wave ends when all its zombies are dead, the next
// one follows and the last one completes the level; a boss level ends with its boss instead.
public class WaveTests
{

    [Fact]
    public void AWaveSpawnsItsZombiesAtThePathStartWithTheLevelsGoldShareAndHealth()
    {
        Game.Fresh();
        WaveRoot prefab = Level(false, 4);
        // 100 gold shared by 4 zombies gives 25 each, and the prefab's health of 10 times
        // zombieMultiHealth 2 gives 20.
        prefab.zombieMultiHealth = 2;
        Play(prefab);
        EngineLoop.Run(2);

        BaseEnemy[] zombies = Alive();
        Assert.Equal(4, zombies.Length);
        Assert.All(zombies, z => Assert.Equal(25, z.gold));
        Assert.All(zombies, z => Assert.Equal(20, z.maxHealth));
        // The path starts at x 50; the range allows for the short way the slow zombies walk after
        // spawning.
        Assert.All(zombies, z => Assert.InRange(z.transform.position.x, 49f, 50f));
    }

    [Fact]
    public void TheNextWaveStartsOnlyWhenEveryZombieOfTheWaveIsDead()
    {
        Game.Fresh();
        WaveRoot level = Play(Level(false, 2, 3));
        EngineLoop.Run(2);

        Kill(Alive()[0]);
        // One zombie still alive keeps the wave index at 0, even after the wave delay has had time
        // to pass.
        EngineLoop.Run(3);
        Assert.Equal(0, level.CurrentWaveIndex);
        Assert.Single(Alive());

        Kill(Alive()[0]);
        EngineLoop.Run(3);
        Assert.Equal(1, level.CurrentWaveIndex);
        Assert.Equal(3, Alive().Length);
    }

    [Fact]
    public void TheLastWaveEndingCompletesTheLevelAfterItsDelay()
    {
        Game.Fresh();
        WaveRoot level = Play(Level(false, 1, 1));
        int completed = 0;
        level.OnCompleted = () => completed++;
        EngineLoop.Run(2);
        Kill(Alive()[0]);
        EngineLoop.Run(3);
        Kill(Alive()[0]);

        // The completion callback comes between 0.5 and 1.5 seconds after the last death, not at
        // once.
        EngineLoop.Run(0.5f);
        Assert.Equal(0, completed);
        EngineLoop.Run(1);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void EachSpawnRaisesTheWaveProgressOverAllWaves()
    {
        Game.Fresh();
        WaveRoot level = Play(Level(false, 2, 2));
        List<float> progress = new List<float>();
        EventManager.Instance.AddListener<OnWaveProgressChanged>(e => progress.Add(e.newProgress));
        EngineLoop.Run(2);
        foreach (BaseEnemy zombie in Alive())
            Kill(zombie);
        EngineLoop.Run(3);

        // Two waves of two zombies give four spawns, each adding a quarter, so progress reads
        // 0.25, 0.5, 0.75, 1.
        Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1f }, progress);
    }

    [Fact]
    public void ABossDeathClearsTheWaveAndCompletesTheLevelAfterTheBossDelay()
    {
        Game.Fresh();
        WaveRoot level = Play(Level(true, 3));
        int completed = 0;
        level.OnCompleted = () => completed++;
        EngineLoop.Run(2);

        // The dead boss in the event is a new BaseBoss under an inactive holder, and its death
        // alone clears the living zombies.
        EventManager.Instance.TriggerEvent(new OnEnemyDead { deadEnemy = Boss() });
        EngineLoop.Run(1);
        Assert.Empty(Alive());
        Assert.Equal(0, completed);
        // Completion waits the level's own delayCompletedWhenHasBoss after the clear.
        EngineLoop.Run(level.delayCompletedWhenHasBoss);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void ABossLevelReplaysItsWavesInsteadOfCompleting()
    {
        Game.Fresh();
        WaveRoot level = Play(Level(true, 1));
        int completed = 0;
        level.OnCompleted = () => completed++;
        EngineLoop.Run(2);

        // In a boss level, killing the wave's only zombie brings another instead of calling the
        // completion callback.
        Kill(Alive()[0]);
        EngineLoop.Run(3);
        Assert.Equal(0, completed);
        Assert.Single(Alive());
    }

    [Fact]
    public void F9RetracesThePathBackToItsFirstWaypoint()
    {
        Game.Fresh();
        Transform mover = PathTest().trans;
        EngineLoop.Run(5);
        // F9 sends the mover back along the path, so after enough time it stands at the first
        // waypoint, x 2, and not at its start, x 0.
        Input.PressKey(KeyCode.F9);
        EngineLoop.Run(9);

        Assert.Equal(2f, mover.position.x, 3);
    }

    [Fact]
    public void F10PausesThePathTweenWhileItRuns()
    {
        Game.Fresh();
        Transform mover = PathTest().trans;
        EngineLoop.Run(2);
        Input.PressKey(KeyCode.F10);
        EngineLoop.Run(0.1f);
        // The position is read once the pause has taken effect, and two more seconds must leave it
        // unchanged.
        float x = mover.position.x;
        EngineLoop.Run(2);

        Assert.Equal(x, mover.position.x, 3);
    }

    [Fact]
    public void TheRotatedObjectMovesAlongItsOwnUp()
    {
        Game.Fresh();
        Make.Add<Camera>("Main Camera").tag = "MainCamera";
        Input.mousePosition = new Vector3(480, 540, 0);
        TestRotateLook look = Make.Add<TestRotateLook>("Look");
        EngineLoop.Step(1f / 60f);
        Vector3 from = look.transform.position;
        EngineLoop.Step(1f / 60f);
        // The mouse is put back at zero once the two frames have run.
        Input.mousePosition = Vector3.zero;

        // A dot product above 0.999 means the move points within about 2.6 degrees of the object's
        // up.
        Assert.True(Vector3.Dot((look.transform.position - from).normalized, look.transform.up.normalized) > 0.999f);
    }

    // The path test object, its play button clicked: the mover goes from 0 along waypoints at x 2, 4, 6 and 8 in 8 s.
    static TestReverseDoPath PathTest()
    {
        DOTweenPath path = Make.Add<DOTweenPath>("Mover");
        path.wps = new List<Vector3> { new Vector3(2, 0, 0), new Vector3(4, 0, 0), new Vector3(6, 0, 0), new Vector3(8, 0, 0) };
        TestReverseDoPath test = Make.Add<TestReverseDoPath>("PathTest");
        test.btnPlay = Make.Add<UnityEngine.UI.Button>("ButtonPlay");
        test.trans = path.transform;
        // One frame runs the new components before the play button's click handler is invoked.
        EngineLoop.Step(1f / 60f);
        test.btnPlay.onClick.Invoke();
        return test;
    }

    // A level prefab: one wave per count, each of that many zombies on one long path, 100 gold to share,
    // and a boss spawner when boss is set.
    internal static WaveRoot Level(bool boss, params int[] zombies)
    {
        GameObject root = Prefab("Waves");
        WaveRoot level = root.AddComponent<WaveRoot>();
        // A range from 100 to 100 fixes the total gold at exactly 100, so each zombie's share is
        // predictable.
        level.totalGoldRange = new Vector2(100, 100);
        GameObject zombie = ZombiePrefab();
        DOTweenPath path = new GameObject("Path").AddComponent<DOTweenPath>();
        // The path starts at x 50 and gets a single waypoint at -50.
        path.transform.position = new Vector3(50, 0, 0);
        path.wps.Add(new Vector3(-50, 0, 0));
        level.waves = zombies.Select(n => Wave(root.transform, zombie, n, path)).ToArray();
        if (boss)
            Make.Add<BossTrumpSpawner>("BossSpawner", root.transform);
        GameObject pool = Prefab("ObjectPool");
        pool.AddComponent<ObjectPool>();
        Make.Add<SpawnerManager>("SpawnerManager").ObjectPoolMain = pool;
        // The gameplay menu is present but disabled, so Unity does not run its updates.
        Make.Add<GamePlayMenu>("GamePlayMenu").enabled = false;
        return level;
    }

    // What the level controller and GamePlayManager do: put the level in the scene, then start its first wave.
    static WaveRoot Play(WaveRoot prefab)
    {
        WaveRoot level = Object.Instantiate(prefab);
        // One frame runs before the first wave is started.
        EngineLoop.Step(1f / 60f);
        level.SpawnNextWave();
        return level;
    }

    internal static BaseEnemy[] Alive()
    {
        return Object.FindObjectsOfType<BaseEnemy>();
    }

    internal static void Kill(BaseEnemy zombie)
    {
        // 1000 damage is more than any zombie here has, which is at most 10 times a multiplier of
        // 2.
        zombie.TakeDamage(1000, null);
    }

    // A zombie that walks so slowly it never reaches the player in a test.
    internal static GameObject ZombiePrefab()
    {
        GameObject zombie = Prefab("Zombie");
        zombie.AddComponent<WaypointsEnemyMover>();
        BaseEnemy enemy = zombie.AddComponent<BaseEnemy>();
        enemy.maxHealth = 10;
        // At speed 0.1 a zombie stays near its spawn point for the whole of a test.
        enemy.speed = 0.1f;
        return zombie;
    }

    // An object under an inactive holder, as the scene setup keeps its prefabs.
    internal static GameObject Prefab(string name)
    {
        GameObject holder = new GameObject(name + " prefab");
        // An inactive holder keeps the prefab's components from running; only instances made from
        // it become active.
        holder.SetActive(false);
        return Make.Add<Transform>(name, holder.transform).gameObject;
    }

    static GameObject Wave(Transform root, GameObject zombie, int count, DOTweenPath path)
    {
        ZombieWave wave = Make.Add<ZombieWave>("Wave", root);
        wave.defaultPaths = new[] { path };
        wave.intervalDelayNextWave = 1;
        // A single sub-wave makes count copies of the zombie prefab on the path.
        wave.subWaves = new[] { new SubWave { durationAZombieEveryPath = 0.2f, intervalDelayZombieEveryPath = 0, zombieNumber = new ZombieCreatingNumber { zombiePrefab = zombie, zombieNumber = count } } };
        return wave.gameObject;
    }

    static BaseEnemy Boss()
    {
        // The boss is only used as the dead enemy of the event; it is built on an inactive prefab
        // object.
        return Prefab("Boss").AddComponent<BaseBoss>();
    }
}
