/*
 * Combat builds the parts the combat tests need, a pool, a zombie prefab and a player with its
 * camera and Finder, and EnemyTests drives one zombie or boss at a time through damage, death,
 * reuse, freezing, attacking and area damage, stepping the engine loop by hand. Zombies are cloned
 * from inactive prefabs through SpawnerManager, so Pool must run before Spawn, and a dead zombie
 * can come back as the same instance. Listen registers a list for an event type, so tests can
 * count what was raised and with which enemy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What a level holds for the combat tests: the pool, zombie and player, built as the level's prefabs are.
public static class Combat
{
    /// <summary>
    /// Read once when Combat is first used; NameToLayer gives -1 if the project has no layer named
    /// Enemy.
    /// </summary>
    public static readonly int EnemyLayer = LayerMask.NameToLayer("Enemy");

    // A prefab: an inactive object that only the pool and Instantiate bring to life.
    public static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    public static void Pool()
    {
        // The pool prefab is handed to SpawnerManager as ObjectPoolMain; Spawn goes through
        // SpawnerManager.Instance, so Pool has to be called first.
        GameObject poolPrefab = Prefab("ObjectPool");
        poolPrefab.AddComponent<ObjectPool>();
        Make.Add<SpawnerManager>("SpawnerManager").ObjectPoolMain = poolPrefab;
    }

    // A zombie whose collider sits on a child, with a health bar, ice and one dead effect per damage type.
    public static GameObject ZombiePrefab(float health)
    {
        GameObject prefab = Prefab("Zombie");
        prefab.AddComponent<WaypointsEnemyMover>();
        BaseEnemy enemy = prefab.AddComponent<BaseEnemy>();
        enemy.maxHealth = health;
        enemy.speed = 1f;
        enemy.damage = 10f;
        enemy.attackRate = 1f;
        enemy.shieldPenetration = 0.5f;

        // The collider sits on the child Body, on the Enemy layer, so queries masked to that layer
        // hit the child rather than the root.
        GameObject body = Make.Add<BoxCollider2D>("Body", prefab.transform).gameObject;
        body.layer = EnemyLayer;
        enemy.healthBar = new GameObject("HealthBar");
        enemy.healthBar.transform.SetParent(prefab.transform, false);
        // The bar starts hidden, and HealthShown reads a hidden bar as full health.
        enemy.healthBar.SetActive(false);
        enemy.healthBarFill = new GameObject("Fill").transform;
        enemy.healthBarFill.SetParent(enemy.healthBar.transform, false);

        GameObject ice = Prefab("Ice");
        ice.AddComponent<FreezeIce>();
        enemy.freezeIcePrefabs = new[] { ice };
        // A kill with no extra info is expected to show ExpNormal and an electric kill
        // ExpElectric.
        enemy.zombieExpPrefabs = new[] { Prefab("ExpNormal"), Prefab("ExpExplosion"), Prefab("ExpElectric") };
        return prefab;
    }

    public static BaseEnemy Spawn(GameObject prefab, Vector2 at)
    {
        GameObject zombie = SpawnerManager.Instance.Instantiate(prefab);
        zombie.transform.position = at;
        return zombie.GetComponent<BaseEnemy>();
    }

    public static float HealthShown(BaseEnemy enemy)
    {
        // A zombie of 100 that took 40 shows 0.6; one never hit keeps its bar hidden and reads 1.
        return enemy.healthBar.activeSelf ? enemy.healthBarFill.localScale.x : 1f;
    }

    // The player as the level holds it: found through the Finder, with the main camera it shakes.
    public static PlayerController Player(float health, float shield = 0f)
    {
        // Tagged MainCamera so Camera.main finds it.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject manager = Prefab("GamePlayManager");
        Finder finder = Make.Add<Finder>("Finder");
        finder.gamePlayerManager = manager.AddComponent<GamePlayManager>();
        PlayerController player = Make.Add<PlayerController>("Player");
        finder.playerController = player;
        // The step lets the player start before its health and shield are set.
        EngineLoop.Step(0.01f);
        player.SetPlayerHealth(health);
        player.SetPlayerShield(shield);
        return player;
    }

    public static bool Shown(string name)
    {
        // Instantiate adds "(Clone)" to a clone's name, so tests look for names such as
        // "ExpElectric(Clone)"; FindObjectsOfType sees only active objects.
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (t.name == name)
                return true;
        }
        return false;
    }

    public static List<T> Listen<T>() where T : IEventParameterBase
    {
        List<T> raised = new List<T>();
        // The listener is not removed, so the list keeps collecting for the rest of the test.
        EventManager.Instance.AddListener<T>(raised.Add);
        return raised;
    }
}

public class EnemyTests
{
    static BaseEnemy Zombie(float health, Vector2 at = default(Vector2))
    {
        // Each call makes a new pool and prefab; the step runs the zombie's start-up before it is
        // returned.
        Combat.Pool();
        BaseEnemy enemy = Combat.Spawn(Combat.ZombiePrefab(health), at);
        EngineLoop.Step(0.01f);
        return enemy;
    }

    [Fact]
    public void DamageLowersHealthAndTheHealthBarShowsWhatIsLeft()
    {
        Game.Fresh();
        BaseEnemy enemy = Zombie(100f);

        enemy.TakeDamage(30f, null);

        Assert.True(enemy.healthBar.activeSelf);
        // 30 of 100 leaves 70, shown as a fill scale of 0.7, and the zombie stays active.
        Assert.Equal(0.7f, enemy.healthBarFill.localScale.x, 3);
        Assert.True(enemy.gameObject.activeSelf);
    }

    [Fact]
    public void AtZeroHealthItDiesOnceRaisingOnEnemyDeadWithItselfAndGoesBackToThePool()
    {
        Game.Fresh();
        BaseEnemy enemy = Zombie(100f);
        List<OnEnemyDead> dead = Combat.Listen<OnEnemyDead>();

        enemy.TakeDamage(60f, null);
        Assert.Empty(dead);
        // Health is already at or below zero after this hit; the next one must not raise a second
        // OnEnemyDead.
        enemy.TakeDamage(60f, null);
        enemy.TakeDamage(60f, null);
        // The step lets the zombie go back to the pool, which leaves it inactive.
        EngineLoop.Step(0.01f);

        Assert.Same(enemy, Assert.Single(dead).deadEnemy);
        Assert.False(enemy.gameObject.activeSelf);
    }

    [Fact]
    public void ARecycledZombieComesBackWithFullHealthAndCanDieAgain()
    {
        Game.Fresh();
        Combat.Pool();
        GameObject prefab = Combat.ZombiePrefab(100f);
        BaseEnemy first = Combat.Spawn(prefab, Vector2.zero);
        EngineLoop.Step(0.01f);
        first.TakeDamage(100f, null);
        // Listening starts after the first death, so only the second one is counted.
        List<OnEnemyDead> dead = Combat.Listen<OnEnemyDead>();

        BaseEnemy again = Combat.Spawn(prefab, Vector2.zero);
        // The pool hands back the same object; a hit of 50 showing 0.5 proves its health was reset
        // to 100.
        Assert.Same(first, again);
        again.TakeDamage(50f, null);
        Assert.Equal(0.5f, again.healthBarFill.localScale.x, 3);
        again.TakeDamage(50f, null);

        Assert.Same(again, Assert.Single(dead).deadEnemy);
    }

    [Fact]
    public void TheDeadEffectFollowsTheDamageTypeThatKilledIt()
    {
        Game.Fresh();
        BaseEnemy enemy = Zombie(10f);

        // 10 damage on 10 health kills it, and the extra info picks the electric effect.
        enemy.TakeDamage(10f, new DamageExtraInfomation { damageByType = DamagedByType.Electric });

        Assert.True(Combat.Shown("ExpElectric(Clone)"));
        Assert.False(Combat.Shown("ExpNormal(Clone)"));
    }

    [Fact]
    public void RemoveTakesItOutWithItsDeadEffectButWithoutRaisingOnEnemyDead()
    {
        Game.Fresh();
        BaseEnemy enemy = Zombie(100f);
        List<OnEnemyDead> dead = Combat.Listen<OnEnemyDead>();

        enemy.Remove();

        Assert.False(enemy.gameObject.activeSelf);
        Assert.Empty(dead);
        Assert.True(Combat.Shown("ExpNormal(Clone)"));
    }

    [Fact]
    public void FreezeStopsItForTheDurationThenItWalksOnAndARunningFreezeIsNotExtended()
    {
        Game.Fresh();
        BaseEnemy enemy = Zombie(100f);
        enemy.GetComponent<WaypointsEnemyMover>().waypoints = new List<Vector3> { new Vector3(0f, -10f, 0f) };
        enemy.ActiveEnemy();
        EngineLoop.Run(1f);
        float walked = enemy.transform.position.y;
        // At speed 1 toward a point 10 below, one second walks about one unit.
        Assert.True(walked < -0.9f);

        // A freeze of 2 starts at time 0; the freeze of 5 one second later is ignored, so at 1.9
        // seconds the zombie still stands where it stopped.
        enemy.Freeze(2f);
        EngineLoop.Run(1f);
        enemy.Freeze(5f);
        EngineLoop.Run(0.9f);
        Assert.Equal(walked, enemy.transform.position.y, 3);

        // At 3 seconds the freeze has been over since 2, leaving about a second of walking, more
        // than 0.9 lower.
        EngineLoop.Run(1.1f);
        Assert.True(enemy.transform.position.y < walked - 0.9f);
    }

    [Fact]
    public void AtThePathEndItHurtsThePlayerEveryAttackRateThroughHisShield()
    {
        Game.Fresh();
        PlayerController player = Combat.Player(100f, 100f);
        BaseEnemy enemy = Zombie(100f, new Vector2(0f, 1f));
        enemy.GetComponent<WaypointsEnemyMover>().waypoints = new List<Vector3> { Vector3.zero };

        enemy.ActiveEnemy();
        // Starting one unit from its only waypoint at speed 1, it arrives after about a second and
        // hits once by 1.5 seconds: with damage 10 and shieldPenetration 0.5 the shield drops by 5
        // and health stays 100.
        EngineLoop.Run(1.5f);
        Assert.Equal(95f, player.Shield, 3);
        Assert.Equal(100f, player.Health, 3);

        // One more second at attackRate 1 gives one more hit, another 5 off the shield.
        EngineLoop.Run(1f);
        Assert.Equal(90f, player.Shield, 3);
    }

    [Fact]
    public void CastHitsDamageEveryEnemyInsideTheScaledBoxAndPassOverWhatTakesNoDamage()
    {
        Game.Fresh();
        BaseEnemy inside = Zombie(100f, new Vector2(3.5f, 0f));
        BaseEnemy outside = Combat.Spawn(Combat.ZombiePrefab(100f), new Vector2(6f, 0f));
        BoxCollider2D wall = Make.Add<BoxCollider2D>("Wall");
        wall.gameObject.layer = Combat.EnemyLayer;
        BoxCollider2D area = Make.Add<BoxCollider2D>("Blast");
        // A default 1 by 1 box scaled 4 wide, with its offset of 0.5 scaled to 2, spans x from 0
        // to 4: the body at 3.5 (3 to 4) and the wall at the origin overlap it, the body at 6 does
        // not.
        area.transform.localScale = new Vector3(4f, 1f, 1f);
        area.offset = new Vector2(0.5f, 0f);

        RaycastHit2D[] hits = CommonHelper.Instance.GetHitsBoxCollider(area, area.gameObject, 1 << Combat.EnemyLayer);
        // Both hits are passed on, but the wall has no enemy to damage; the inside zombie takes 40
        // of 100 and shows 0.6.
        CommonHelper.Instance.DoDamageRaycastHits(hits, 40f, null);

        Assert.Equal(2, hits.Length);
        Assert.Equal(0.6f, Combat.HealthShown(inside), 3);
        Assert.Equal(1f, Combat.HealthShown(outside));
    }

    [Fact]
    public void BossDamageAndHealFillTheBossHealthBarAndItsDeathRaisesOnEnemyDead()
    {
        Game.Fresh();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        Make.Add<Finder>("Finder");
        GamePlayMenu menu = Make.Canvas<GamePlayMenu>("GamePlayMenu");
        menu.buttonUseMissile = Make.Button("ButtonUseMissile", menu.transform);
        GameObject bar = Make.Ui<CanvasGroup>("BossHealthBar", menu.transform).gameObject;
        menu.uiBossHealthbar = bar.AddComponent<UIBossHealthBar>();
        menu.uiBossHealthbar.healthBarImage = Make.Ui<Image>("Fill", bar.transform);
        Combat.Pool();
        GameObject prefab = Combat.Prefab("Boss");
        prefab.AddComponent<WaypointsEnemyMover>();
        BaseBoss boss = prefab.AddComponent<BaseBoss>();
        boss.maxHealth = 100f;
        boss.speed = 1f;
        // The fields are set on the prefab; boss is then replaced by the clone's component, which
        // is the one the test damages.
        boss = Combat.Spawn(prefab, new Vector2(0f, 5f)).GetComponent<BaseBoss>();
        List<OnEnemyDead> dead = Combat.Listen<OnEnemyDead>();
        // By 1.5 seconds the boss health bar is expected to be shown.
        EngineLoop.Run(1.5f);
        Assert.True(bar.activeSelf);

        boss.TakeDamage(60f, null);
        Assert.Equal(0.4f, menu.uiBossHealthbar.healthBarImage.fillAmount, 3);
        // From 40, healing 100 is expected to show a full bar.
        boss.TakeHeal(100f);
        Assert.Equal(1f, menu.uiBossHealthbar.healthBarImage.fillAmount, 3);
        boss.TakeDamage(100f, null);

        Assert.Equal(0f, menu.uiBossHealthbar.healthBarImage.fillAmount, 3);
        Assert.Same(boss, Assert.Single(dead).deadEnemy);
    }
}
