// Boss levels: the spawner a boss level's waves hold, with the positions and paths it hands the boss, and the boss it
// spawns when the count-down ends (stage 1 level 10: Trump; stage 2 level 10: the hulk and the zombies his remote
// calls; stage 3 level 10: Iron Man; stage 4 level 10: the Kraken; stage 5 level 10: Dr Alien and the allies he
// summons): its body on the enemy layer, its phases by health, the projectiles of its attacks and its dead effect with
// the dead script. Also the boss health bar's fill and the point on the player the attacks aim at.
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each boss method makes its spawner with Spawner&lt;T&gt;, points and paths under it, then a body
/// with Body&lt;T,D&gt;, fills that body's attack fields and phases, and sets spawner.bossPrefab
/// last, so the boss object the spawner receives already holds every prefab it refers to.
/// </summary>
public static class BossPrefabs
{
    // The health bar's fill, the player's blood point and the smoke where a falling rock lands by him.
    public static void Build(Finder finder, GamePlayMenu menu, Transform prefabs)
    {
        // The fill image is made as a child of the boss health bar's own transform.
        menu.uiBossHealthbar.healthBarImage = Make.Ui<Image>("Fill", menu.uiBossHealthbar.transform);
        // The blood point is a child of the player controller's object.
        finder.playerController.positionCreateBlood = Make.Add<Transform>("Blood", finder.playerController.transform);
        SmokeEmiter smoke = Make.Add<SmokeEmiter>("Smoke", finder.playerController.transform);
        // The smoke prefab is only an empty object, moved under the prefabs root with its local
        // transform kept; the emitter itself stays on the player.
        smoke.smokePrefab = new GameObject("Smoke");
        smoke.smokePrefab.transform.SetParent(prefabs, false);
        // The player gets exactly one smoke emitter: the emitter's own transform.
        finder.playerController.smokeEmiters = new[] { smoke.transform };
    }

    // The boss spawner of a boss level, under its waves.
    public static void Spawner(WaveRoot root, Transform prefabs, int stage, int level)
    {
        // Only level 10 of a stage gets a boss spawner; any other level returns with nothing
        // added, and so does a stage outside 1 to 5.
        if (level != 10)
            return;
        if (stage == 1)
            Trump(root.transform, prefabs);
        else if (stage == 2)
            Hulk(root.transform, prefabs);
        else if (stage == 3)
            IronMan(root.transform, prefabs);
        else if (stage == 4)
            Kraken(root.transform, prefabs);
        else if (stage == 5)
            DrAlien(root.transform, prefabs);
    }

    /// <summary>
    /// Every boss spawner enters at world (0, 7) and moves to its start at (0, 3), above the
    /// player's side of the field.
    /// </summary>
    static T Spawner<T>(Transform root) where T : AbstractBossSpawner
    {
        T spawner = Make.Add<T>("BossSpawner", root);
        spawner.spawnPosition = Point("Spawn", spawner.transform, 0f, 7f);
        spawner.startPosition = Point("Start", spawner.transform, 0f, 3f);
        return spawner;
    }

    /// <summary>
    /// A named child whose world position, not local position, is set after parenting, so the point
    /// lands at (x, y, 0) whatever its parent's position.
    /// </summary>
    static Transform Point(string name, Transform parent, float x, float y)
    {
        Transform point = Make.Add<Transform>(name, parent);
        point.position = new Vector3(x, y, 0f);
        return point;
    }

    /// <summary>
    /// xy holds x, y pairs. The first pair places the path object and is also its first waypoint.
    /// For example, -4, 3, 4, 3, 0, 2 puts the object at (-4, 3) with waypoints (-4, 3), (4, 3) and
    /// (0, 2). A single pair gives a path of one waypoint at its own position; an odd count throws
    /// at the last xy[i + 1].
    /// </summary>
    static DOTweenPath Path(string name, Transform parent, params float[] xy)
    {
        DOTweenPath path = Make.Add<DOTweenPath>(name, parent);
        // Setting the object's world position before the loop lets the first waypoint coincide
        // with where the path object sits.
        path.transform.position = new Vector3(xy[0], xy[1], 0f);
        for (int i = 0; i < xy.Length; i += 2)
            path.wps.Add(new Vector3(xy[i], xy[i + 1], 0f));
        return path;
    }

    // A boss body: the mover, the boss, a box on the enemy layer the bullets hit, the ice of a freeze and the dead
    // effect that plays the dead script D.
    static T Body<T, D>(string name, Transform prefabs, float health) where T : BaseBoss where D : MonoBehaviour
    {
        // The mover is added first and the boss component on the same object, so both share one
        // GameObject; every boss and ally gets speed 2 and 500 gold here.
        T boss = Make.Add<WaypointsEnemyMover>(name, prefabs).gameObject.AddComponent<T>();
        boss.maxHealth = health;
        boss.speed = 2f;
        boss.gold = 500;
        // The hit box is a 2 by 2 child on the zombie layer, so bullets that hit zombies hit the
        // boss body too.
        BoxCollider2D body = Make.Add<BoxCollider2D>("Body", boss.transform);
        body.size = new Vector2(2f, 2f);
        body.gameObject.layer = LevelPrefabs.ZombieLayer;
        // The ice shown on a freeze is its own prefab under the prefabs root, named after the
        // boss, with a sprite child.
        boss.freezeIcePrefabs = new[] { Make.Add<FreezeIce>(name + "Ice", prefabs).gameObject };
        Make.Add<SpriteRenderer>("Sprite", boss.freezeIcePrefabs[0].transform);
        // The dead effect is a separate prefab: an Animator object carrying
        // EffectExpZombieBossDie, with one particle child.
        EffectExpZombieBossDie dead = Make.Add<Animator>(name + "Dead", prefabs).gameObject.AddComponent<EffectExpZombieBossDie>();
        dead.otherParticleEffects = new[] { Make.Add<Transform>("Particles", dead.transform).gameObject };
        // When D is EffectExpZombieBossDie itself, as for the hulk and every ally, GetComponent
        // finds the component just added and no second one is made; otherwise D is added beside
        // it. Either way its sound fields are filled.
        Sounds(dead.GetComponent<D>() ?? dead.gameObject.AddComponent<D>());
        // The boss holds exactly one death prefab, the dead effect above.
        boss.zombieExpPrefabs = new[] { dead.gameObject };
        return boss;
    }

    // Every sound field of a component gets a clip of its name.
    static void Sounds(object target)
    {
        // GetFields with no flags reads public fields only, and the type test is exact, so only
        // fields declared as AudioClipExtend are filled; arrays and other field types are left as
        // they are.
        foreach (System.Reflection.FieldInfo field in target.GetType().GetFields())
            if (field.FieldType == typeof(AudioClipExtend))
                field.SetValue(target, new AudioClipExtend { clip = new AudioClip(field.Name) });
    }

    // A projectile of type T that flies at the player and can be shot down.
    static GameObject Projectile<T>(string name, Transform prefabs) where T : DamageableEntity
    {
        // Projectiles get no destroy effects, an empty array rather than none.
        T projectile = Make.Add<T>(name, prefabs);
        projectile.effectsDestroy = new GameObject[0];
        // Unlike a boss body, the projectile's 0.5 by 0.5 box sits on its own object, and that
        // object is on the zombie layer so player bullets can shoot it down.
        BoxCollider2D body = projectile.gameObject.AddComponent<BoxCollider2D>();
        body.size = new Vector2(0.5f, 0.5f);
        projectile.gameObject.layer = LevelPrefabs.ZombieLayer;
        // The GameObject is returned because the boss fields take GameObject prefabs; callers that
        // need the component fetch it again.
        return projectile.gameObject;
    }

    // A Spine skeleton, whose animations all exist.
    static SkeletonAnimation Spine(Component boss)
    {
        // The mesh renderer and the skeleton go on the boss's own object; callers here ignore the
        // returned skeleton and set animation names on the boss.
        boss.gameObject.AddComponent<MeshRenderer>();
        return boss.gameObject.AddComponent<SkeletonAnimation>();
    }

    // A missile with the trail that follows it.
    static T Missile<T>(string name, Transform prefabs) where T : DamageableEntity
    {
        // The missile goes through Projectile first, so it has the small box on the zombie layer
        // before the skeleton is added.
        T missile = Projectile<T>(name, prefabs).GetComponent<T>();
        missile.gameObject.AddComponent<SkeletonAnimation>();
        // The trail point sits at world (0, 0), a child of the missile.
        Transform trail = Point("Trail", missile.transform, 0f, 0f);
        // The trail effect is its own prefab under the prefabs root, named after the missile.
        GameObject effect = Make.Add<AttachComponent>(name + "Trail", prefabs).gameObject;
        // Only the Iron Man small missile and the Dr Alien missile receive the trail; for any
        // other T the effect and the point are still created but no field holds them.
        if (missile is BossIronManMissileSmall small)
        {
            small.trailEffect = effect;
            small.trailPosition = trail;
        }
        else if (missile is BossDrAlienMissile alien)
        {
            alien.trailEffect = effect;
            alien.trailPosition = trail;
        }
        return missile;
    }

    // Trump: at full health he throws money, from 60% down he shoots or throws harder, from 30% down he comes close to
    // beat the player. The throw and shoot clips loop and call him at each end.
    static void Trump(Transform root, Transform prefabs)
    {
        BossTrumpSpawner spawner = Spawner<BossTrumpSpawner>(root);
        // Trump walks from (-4, 3) to (4, 3) and then to (0, 2).
        spawner.normalMovePath = Path("NormalMove", spawner.transform, -4f, 3f, 4f, 3f, 0f, 2f);
        spawner.closeRangeAttackPosition = Point("CloseRange", spawner.transform, 0f, -2.5f);
        // The center attack position is a one-waypoint path at (0, 2), not a point.
        spawner.centerAtackPosition = Path("CenterAttack", spawner.transform, 0f, 2f);
        spawner.throwingPath = Path("Throwing", spawner.transform, -3f, 2.5f, 3f, 2.5f);
        spawner.shootingPath = Path("Shooting", spawner.transform, -3f, 2f, 3f, 2f);

        // Trump's body has 3000 health.
        BossTrump boss = Body<BossTrump, BossTrumpDeadScript>("BossTrump", prefabs, 3000f);
        Animator animator = boss.gameObject.AddComponent<Animator>();
        // The end of each loop clip calls the named method on the object that carries the
        // animator, which is Trump's own object.
        animator.AddClipEndEvent(BossTrumpAnimatorStates.attack_throw_loop.ToString(), "ThrowingMoney", 0);
        animator.AddClipEndEvent(BossTrumpAnimatorStates.attack_shooting_loop.ToString(), "ShootingBullet", 0);
        // The same two attack states are marked as looping, so their end events come round on each
        // loop.
        animator.loopingStates = new[] { BossTrumpAnimatorStates.attack_throw_loop.ToString(), BossTrumpAnimatorStates.attack_shooting_loop.ToString() };
        boss.gameObject.AddComponent<BossTrumpAnimator>();
        // A stun needs 1000 damage, a third of Trump's health.
        boss.stunDamageRequire = 1000f;
        boss.throwingOrigins = new[] { Point("ThrowOrigin", boss.transform, 0f, 0f) };
        boss.shootingOrigins = new[] { Point("ShootOrigin", boss.transform, 0f, 0f) };
        boss.moneyThrowingPrefab = Projectile<ProjectileCurveDamageToPlayer>("Money", prefabs);
        boss.shootingProjectilePrefab = Projectile<ProjectileStraightDamageToPlayer>("TrumpBullet", prefabs);
        // Thrown money and bullets each take 100 damage to shoot down and deal 10 to the player;
        // the close attack deals 5.
        boss.moneyThrowHealth = 100f;
        boss.moneyThrowDamage = 10f;
        boss.shootingProjectileHealth = 100f;
        boss.shootingProjectileDamage = 10f;
        boss.shortRangeAttackDamage = 5f;
        // The phases are listed from full health down: 1, 0.6 and 0.3 as shares of health, not
        // percents.
        boss.gameObject.AddComponent<BossTrumpPhase>().phaseInfos = new[]
        {
            TrumpPhase(1f, BossTrumpSkill.Attack_Throwing_Level_1),
            TrumpPhase(0.6f, BossTrumpSkill.Attack_Shooting_Level_2, BossTrumpSkill.Attack_Throwing_Level_2),
            TrumpPhase(0.3f, BossTrumpSkill.Attack_Short_Range)
        };
        spawner.bossPrefab = boss.gameObject;
    }

    // A phase from the health share down, its skills at even chances.
    static BossTrumpPhaseInfo TrumpPhase(float health, params BossTrumpSkill[] skills)
    {
        // The chance values climb in equal steps of 1/n and the last is always 1. One skill gives
        // 1; two give 0.5 then 1.
        BossTrumpSkillInfo[] infos = new BossTrumpSkillInfo[skills.Length];
        for (int i = 0; i < skills.Length; i++)
            infos[i] = new BossTrumpSkillInfo { type = skills[i], chance = (i + 1f) / skills.Length };
        // The health share is stored as given, so 0.6 stays 0.6 here.
        return new BossTrumpPhaseInfo { phaseHealthPercentage = health, skillInfos = infos };
    }

    // The hulk: bowling balls or the remote that calls zombies down the paths at full health, bullets with two hands or
    // a ball then the rush at the player from 60% down, bullets then the rush or balls from 30% down. The throw clips
    // call him at their ends; enough damage while he rushes stuns him.
    static void Hulk(Transform root, Transform prefabs)
    {
        Boss02HulkMilitarySpawner spawner = Spawner<Boss02HulkMilitarySpawner>(root);
        // The hulk walks the same three-point path as Trump.
        spawner.normalMovePath = Path("NormalMove", spawner.transform, -4f, 3f, 4f, 3f, 0f, 2f);
        // The rush starts from (0, 4) and ends at (0, -2.5), the same height as Trump's close
        // range point.
        spawner.rushPreparePosition = Point("RushPrepare", spawner.transform, 0f, 4f);
        spawner.rushDestinationPosition = Point("RushDestination", spawner.transform, 0f, -2.5f);
        // Two remote paths come down from the top corners at x = -5 and x = 5.
        spawner.remoteZombiePaths = new[] { ZombiePath("RemoteLeft", spawner.transform, -5f), ZombiePath("RemoteRight", spawner.transform, 5f) };

        Boss02HulkMilitary boss = Body<Boss02HulkMilitary, EffectExpZombieBossDie>("BossHulkMilitary", prefabs, 3000f);
        Animator animator = boss.gameObject.AddComponent<Animator>();
        // The normal throw and the remote start clips get their events without the third argument
        // that the two-handed throw gets.
        animator.AddClipEndEvent(Boss02AnimationState.attack_throw_normal.ToString(), "ThrowBowlingBall");
        animator.AddClipEndEvent(Boss02AnimationState.attack_throw_2hands.ToString(), "ThrowingBullet", 0);
        animator.AddClipEndEvent(Boss02AnimationState.attack_remote_start.ToString(), "ThrowingRemote");
        boss.bowlingBallThrowPrefab = Projectile<ProjectileCurveDamageToPlayer>("HulkBowlingBall", prefabs);
        boss.bowlingBallThrowOrigin = Point("BallOrigin", boss.transform, 0f, 0f);
        boss.bulletThrowPrefab = Projectile<ProjectileStraightDamageToPlayer>("HulkMilitaryBullet", prefabs);
        boss.bulletThrowOrigins = new[] { Point("BulletOrigin", boss.transform, 0f, 0f) };
        boss.remoteThrowPrefab = Projectile<ProjectileCurveDamageToPlayer>("HulkRemote", prefabs);
        // The remote calls down 4 zombies of the level's zombie prefab.
        boss.remoteAttackZombie = LevelPrefabs.Zombie(prefabs);
        boss.remoteAttackTotalZombies = 4;
        boss.bowlingBallThrowHealth = 100f;
        boss.bulletThrowHealth = 100f;
        // The hulk's stun threshold field is spelled differently from Trump's but holds the same
        // 1000.
        boss.stunRequireDamage = 1000f;
        // Both attacks in a phase share the chance rule of TrumpPhase; here every phase has two
        // skills, so the chances are 0.5 and 1.
        boss.gameObject.AddComponent<BossHulkMilitaryPhase>().phaseInfos = new[]
        {
            HulkPhase(1f, Boss02Skill.Attack_Normal, Boss02Skill.Attack_with_Remote),
            HulkPhase(0.6f, Boss02Skill.Attack_2Hands, Boss02Skill.Attack_Normal_then_Rush),
            HulkPhase(0.3f, Boss02Skill.Attack_2Hands_then_rush, Boss02Skill.Attack_Normal_x2_Times)
        };
        spawner.bossPrefab = boss.gameObject;
    }

    // A path the remote's zombies walk down from the top at x, to the player.
    static DOTweenPath ZombiePath(string name, Transform parent, float x)
    {
        // The path starts at (x, 5.5) and bends to (x/2, 0); for x = -5 that is (-5, 5.5) then
        // (-2.5, 0).
        DOTweenPath path = Path(name, parent, x, 5.5f, x / 2f, 0f);
        // Every remote path ends at one destination, world (0, -3), whatever x is.
        path.gameObject.AddComponent<PathDestinations>().destinations = new[] { Point("End", path.transform, 0f, -3f) };
        return path;
    }

    /// <summary>
    /// Same chance rule as TrumpPhase, for the hulk's skill and phase types.
    /// </summary>
    static BossHulkMilitaryPhaseInfo HulkPhase(float health, params Boss02Skill[] skills)
    {
        BossHulkMilitaryInfo[] infos = new BossHulkMilitaryInfo[skills.Length];
        for (int i = 0; i < skills.Length; i++)
            infos[i] = new BossHulkMilitaryInfo { type = skills[i], chance = (i + 1f) / skills.Length };
        return new BossHulkMilitaryPhaseInfo { phaseHealthPercentage = health, skillInfos = infos };
    }

    // Iron Man: missiles at full health, the laser or missile rain from 60% down, either after missiles from 30% down.
    static void IronMan(Transform root, Transform prefabs)
    {
        BossIronManSpawner spawner = Spawner<BossIronManSpawner>(root);
        spawner.normalMovePath = Path("NormalMove", spawner.transform, -4f, 3f, 4f, 3f, 0f, 2f);
        // Iron Man's close range point is at (0, -1), higher than Trump's and the Kraken's.
        spawner.closeRangeAttackPosition = Point("CloseRange", spawner.transform, 0f, -1f);
        spawner.centerAtackPosition = Point("CenterAttack", spawner.transform, 0f, 2f);
        // The missile rain starts from one of three spots across y = 6 and prepares off screen at
        // y = 7 from -6 to 6.
        spawner.missileRainStartAttackPositions = Path("MissileRainStart", spawner.transform, -4f, 6f, 0f, 6f, 4f, 6f);
        spawner.missileRainPreparePositions = Path("MissileRainPrepare", spawner.transform, -6f, 7f, 6f, 7f);

        BossIronMan boss = Body<BossIronMan, BossIronManDeadScript>("BossIronMan", prefabs, 3000f);
        // Iron Man is animated by a Spine skeleton, so his states are named by strings rather than
        // animator states.
        Spine(boss);
        // These names must match animation names of the skeleton data given to the
        // SkeletonAnimation.
        boss.animationMoveVertical = "move";
        boss.animationMoveHorizontal = "move_horizontal";
        boss.animationLaserAttack = "attack_laser";
        boss.animationMissileAttack = "attack_missile";
        boss.animationStun = "stun";
        boss.animationMissileRainStart = "attack_missile_rain_start";
        boss.animationMissileRainLoop = "attack_missile_rain_loop";
        // As with Trump, a stun needs a third of the 3000 health.
        boss.stunDamageRequire = 1000f;
        boss.missileHealth = 100f;
        // Each of the 4 rain missiles takes 100 damage to shoot down.
        boss.missileRainHealthPerMissile = 100f;
        boss.missileRainAmounts = 4;
        // The laser is its own prefab with its own skeleton, playing start and then loop.
        BossIronManLaserEffect laser = Make.Add<BossIronManLaserEffect>("Laser", prefabs);
        laser.spineAnimation = laser.gameObject.AddComponent<SkeletonAnimation>();
        laser.animationStart = "start";
        laser.animationLoop = "loop";
        boss.laserEffectPrefab = laser.gameObject;
        // The side missiles leave from world x = -1 and x = 1.
        boss.missileOriginLeft = Point("MissileLeft", boss.transform, -1f, 0f);
        boss.missileOriginRight = Point("MissileRight", boss.transform, 1f, 0f);
        // Small missiles go through Missile, so they get a trail; the rain missiles below do not.
        boss.missilePrefab = Missile<BossIronManMissileSmall>("IronManMissile", prefabs).gameObject;
        // Projectile returns a GameObject, so the skeleton is added to it directly.
        boss.missileRainPrefab = Projectile<BossIronManMissileBig>("IronManMissileRain", prefabs);
        boss.missileRainPrefab.AddComponent<SkeletonAnimation>();
        boss.missileRainSpawnOrigins = new[] { Point("RainLeft", boss.transform, -1f, 1f), Point("RainRight", boss.transform, 1f, 1f) };
        // Phase three's skills each chain a missile volley before the laser or the rain.
        boss.gameObject.AddComponent<BossIronManPhase>().phaseInfos = new[]
        {
            IronManPhase(1f, BossIronManSkill.Attack_Missile),
            IronManPhase(0.6f, BossIronManSkill.Attack_Laser, BossIronManSkill.Attack_Missile_Rain),
            IronManPhase(0.3f, BossIronManSkill.Attack_Missile_then_Laser, BossIronManSkill.Attack_Missile_then_Missile_Rain)
        };
        spawner.bossPrefab = boss.gameObject;
    }

    /// <summary>
    /// Same chance rule as TrumpPhase, for Iron Man's types.
    /// </summary>
    static BossIronManPhaseInfo IronManPhase(float health, params BossIronManSkill[] skills)
    {
        BossIronManSkillInfo[] infos = new BossIronManSkillInfo[skills.Length];
        for (int i = 0; i < skills.Length; i++)
            infos[i] = new BossIronManSkillInfo { type = skills[i], chance = (i + 1f) / skills.Length };
        return new BossIronManPhaseInfo { phaseHealthPercentage = health, skillInfos = infos };
    }

    // The Kraken: rocks at full health, ink or the power jump from 60% down, close range or both from 30% down.
    // The throw, drum and ink clips call it at their ends; its ink lands on one of the screen's spots.
    static void Kraken(Transform root, Transform prefabs)
    {
        Boss04KrakenSpawner spawner = Spawner<Boss04KrakenSpawner>(root);
        spawner.normalMovePath = Path("NormalMove", spawner.transform, -4f, 3f, 4f, 3f, 0f, 2f);
        spawner.closeRangeAttackPosition = Point("CloseRange", spawner.transform, 0f, -2.5f);
        // The power jump drops rocks from (-6, 6) and (6, 6).
        spawner.powerJumpRockSpawnPositions = new[] { Point("RocksLeft", spawner.transform, -6f, 6f), Point("RocksRight", spawner.transform, 6f, 6f) };

        // The Kraken's component is Boss04KrakenChild, with the Kraken dead script on its dead
        // effect.
        Boss04KrakenChild boss = Body<Boss04KrakenChild, BossKrakenDeadScript>("BossKraken", prefabs, 3000f);
        Animator animator = boss.gameObject.AddComponent<Animator>();
        animator.AddClipEndEvent(Boss04KrakenAnimatorStates.attack_throw_normal.ToString(), "ThrowingRock", 0);
        // The drum start clip's end triggers the power jump, and the ink clip's end creates the
        // ink projectile, by the method names as written.
        animator.AddClipEndEvent(Boss04KrakenAnimatorStates.attack_with_drum_start.ToString(), "DoPowerJumpAffect");
        animator.AddClipEndEvent(Boss04KrakenAnimatorStates.attack_throw_ink.ToString(), "CreateInkProjetile");
        boss.gameObject.AddComponent<Boss04KrakenAnimator>();
        // The Kraken shares the 1000-damage stun threshold.
        boss.stunDamageRequire = 1000f;
        boss.rockOrigins = new[] { Point("RockOrigin", boss.transform, 0f, 0f) };
        boss.rockPrefab = Projectile<ProjectileCurveDamageToPlayer>("Rock", prefabs);
        boss.rockHealth = 100f;
        boss.rockSpeed = 5f;
        boss.rockDamage = 10f;
        // The close attack deals 2 damage with a rate of 0.25 over 5 seconds.
        boss.shortAttackDamage = 2f;
        boss.shortAttackRate = 0.25f;
        boss.shortAttackDuration = 5f;
        // The ground the falling rocks land on by the player.
        BoxCollider2D ground = Make.Add<BoxCollider2D>("Ground", spawner.transform);
        ground.transform.position = new Vector3(0f, -5f, 0f);
        ground.size = new Vector2(20f, 1f);
        ground.gameObject.layer = LevelPrefabs.BoundLayer;
        // The falling rock is a shootable projectile like the others; its component is fetched
        // back from the returned GameObject.
        ProjectileFreeFallToPlayer falling = Projectile<ProjectileFreeFallToPlayer>("FallingRock", prefabs).GetComponent<ProjectileFreeFallToPlayer>();
        // The mask holds only the bound layer's bit, so the falling rock reacts to the ground
        // above and not to zombies or bullets.
        falling.layerCheckCollider = 1 << LevelPrefabs.BoundLayer;
        boss.powerJumpRockPrefab = falling.gameObject;
        boss.powerJumpRockVelocityHorizontal = new Vector2(-1f, 1f);
        // Each jump drops 3 rocks, each taking 100 damage to shoot down.
        boss.rockPerJumps = 3;
        boss.rockFallHealth = 100f;
        // The ink projectile is only a sprite object with no collider, so unlike other projectiles
        // it cannot be shot down.
        boss.inkProjectilePrefab = Make.Add<SpriteRenderer>("Ink", prefabs).gameObject;
        boss.inkSpawnPosition = Point("InkOrigin", boss.transform, 0f, 0f);
        boss.inkProjectileSpeed = 10f;
        // The ink spawner is a UI object with a single spot, so every splash lands on that one
        // spot.
        HA.BossKraken.BossKrakenInkSpawner ink = Make.Ui<HA.BossKraken.BossKrakenInkSpawner>("InkSpawner", prefabs);
        ink.spawnPositions = new[] { Make.Ui<RectTransform>("Spot", ink.transform) };
        ink.inkPrefab = Make.Ui<Image>("InkSplash", prefabs).gameObject;
        boss.inkSpawnerPrefab = ink.gameObject;
        boss.gameObject.AddComponent<BossKrakenPhase>().phaseInfos = new[]
        {
            KrakenPhase(1f, BossKrakenAttackType.Attack_Throwing),
            KrakenPhase(0.6f, BossKrakenAttackType.Attack_Throw_Ink, BossKrakenAttackType.Attack_Power_Jump),
            KrakenPhase(0.3f, BossKrakenAttackType.Attack_Close_Range, BossKrakenAttackType.Attack_Throw_Ink_then_Power_Jump)
        };
        spawner.bossPrefab = boss.gameObject;
    }

    static BossKrakenPhaseInfo KrakenPhase(float health, params BossKrakenAttackType[] skills)
    {
        BossKrakenSkillInfo[] infos = new BossKrakenSkillInfo[skills.Length];
        for (int i = 0; i < skills.Length; i++)
            infos[i] = new BossKrakenSkillInfo { type = skills[i], chance = (i + 1f) / skills.Length };
        return new BossKrakenPhaseInfo { phaseHealthPercentage = health, skillInfos = infos };
    }

    // Dr Alien: he summons an ally (blood devil, hulk, Iron Man, Trump in turn) while none is about, and fires
    // missiles between; each ally's death costs him a share of his health.
    static void DrAlien(Transform root, Transform prefabs)
    {
        BossDrAlienSpawner spawner = Spawner<BossDrAlienSpawner>(root);
        // Dr Alien moves on two points at y = 3.5, higher than the other bosses.
        spawner.normalMovePath = Path("NormalMove", spawner.transform, -4f, 3.5f, 4f, 3.5f);
        spawner.centerAtackPosition = Path("CenterAttack", spawner.transform, 0f, 3.5f);
        // The ally paths and points are kept on Dr Alien's spawner, not on the allies.
        spawner.allyMovePath01 = Path("AllyMove", spawner.transform, -4f, 1.5f, 4f, 1.5f, 0f, 1f);
        spawner.allyCloseRangePosition01 = Point("AllyCloseRange", spawner.transform, 0f, -2.5f);
        spawner.allyAttackPath01 = Path("AllyAttack", spawner.transform, -3f, 1f, 3f, 1f);
        spawner.missileRainStartAttackPositions = Path("MissileRainStart", spawner.transform, -4f, 6f, 0f, 6f, 4f, 6f);
        spawner.missileRainPreparePositions = Path("MissileRainPrepare", spawner.transform, -6f, 7f, 6f, 7f);
        // He goes to (0, 3), the same as every spawner's start, when he dies.
        spawner.deadPosition = Point("Dead", spawner.transform, 0f, 3f);

        // Dr Alien has 3000 health and no phase component.
        BossDrAlien boss = Body<BossDrAlien, BossAlienDeadScript>("BossDrAlien", prefabs, 3000f);
        Spine(boss);
        // He attacks every 2.5 and summons for 2.
        boss.attackInterval = 2.5f;
        boss.animMoving = "move";
        boss.animShootingMissileLeft = "shoot_left";
        boss.animShootingMissileRight = "shoot_right";
        boss.animSummonAllyStart = "summon_start";
        boss.animSummonAllyLoop = "summon_loop";
        boss.animSummonAllyEnd = "summon_end";
        boss.animMoveLeft = "move_left";
        boss.animMoveRight = "move_right";
        boss.missileOriginLeft = Point("MissileLeft", boss.transform, -1f, 0f);
        boss.missileOriginRight = Point("MissileRight", boss.transform, 1f, 0f);
        // The missile prefab made here is also given to the Iron Man ally below, so both fire the
        // same prefab.
        boss.missilePrefab = Missile<BossDrAlienMissile>("AlienMissile", prefabs).gameObject;
        boss.missileHealth = 100f;
        boss.allySpawnPosition = Point("AllySpawn", boss.transform, 0f, -1f);
        boss.summonDuration = 2f;
        // Dr Alien's own sound fields are filled too, besides those of his dead script.
        Sounds(boss);

        // Each ally is a full body of its own with 600 health: its mover, hit box, ice and dead
        // effect. Four allies make 2400 in all.
        BossAllyBloodDevil devil = Body<BossAllyBloodDevil, EffectExpZombieBossDie>("AllyBloodDevil", prefabs, 600f);
        // The blood devil gets an animator but no clip end events.
        devil.gameObject.AddComponent<Animator>();
        devil.gameObject.AddComponent<BossBloodDevilAnimator>();
        boss.bossBloodDevil = devil.gameObject;

        BossAllyHulkMilitary hulk = Body<BossAllyHulkMilitary, EffectExpZombieBossDie>("AllyHulkMilitary", prefabs, 600f);
        Animator hulkAnimator = hulk.gameObject.AddComponent<Animator>();
        // The hulk ally uses the BossHulkMilitary animator states and has no remote event.
        hulkAnimator.AddClipEndEvent(BossHulkMilitaryAnimatorStates.attack_throw_normal.ToString(), "ThrowBowlingBall");
        hulkAnimator.AddClipEndEvent(BossHulkMilitaryAnimatorStates.attack_throw_2hands.ToString(), "ThrowingBullet", 0);
        hulk.gameObject.AddComponent<BossHulkMilitaryAnimator>();
        hulk.bowlingBallThrowPrefab = Projectile<ProjectileCurveDamageToPlayer>("BowlingBall", prefabs);
        hulk.bowlingBallThrowOrigin = Point("BallOrigin", hulk.transform, 0f, 0f);
        hulk.bulletThrowPrefab = Projectile<ProjectileStraightDamageToPlayer>("HulkBullet", prefabs);
        hulk.bulletThrowOrigins = new[] { Point("BulletOrigin", hulk.transform, 0f, 0f) };
        // The ally's thrown balls and bullets take 100 damage to shoot down.
        hulk.bowlingBallThrowHealth = 100f;
        hulk.bulletThrowHealth = 100f;
        boss.bossHulkMilitary = hulk.gameObject;

        BossAllyIronMan ironMan = Body<BossAllyIronMan, EffectExpZombieBossDie>("AllyIronMan", prefabs, 600f);
        Spine(ironMan);
        ironMan.animationMoveVertical = "move";
        ironMan.animationMoveHorizontal = "move_horizontal";
        ironMan.animationMissileAttack = "attack_missile";
        ironMan.animationMissileRainStart = "attack_missile_rain_start";
        ironMan.animationMissileRainLoop = "attack_missile_rain_loop";
        ironMan.missileOriginLeft = Point("MissileLeft", ironMan.transform, -1f, 0f);
        ironMan.missileOriginRight = Point("MissileRight", ironMan.transform, 1f, 0f);
        // The ally shares the missile prefab set on Dr Alien above.
        ironMan.missilePrefab = boss.missilePrefab;
        ironMan.missileHealth = 100f;
        // The ally's rain missile is a separate prefab from Iron Man's own.
        ironMan.missileRainPrefab = Projectile<BossIronManMissileBig>("AllyMissileRain", prefabs);
        ironMan.missileRainPrefab.AddComponent<SkeletonAnimation>();
        ironMan.missileRainSpawnOrigins = new[] { Point("RainLeft", ironMan.transform, -1f, 1f), Point("RainRight", ironMan.transform, 1f, 1f) };
        ironMan.missileRainAmounts = 4;
        ironMan.missileRainHealthPerMissile = 100f;
        boss.bossIronMan = ironMan.gameObject;

        BossAllyTrump trump = Body<BossAllyTrump, EffectExpZombieBossDie>("AllyTrump", prefabs, 600f);
        Animator trumpAnimator = trump.gameObject.AddComponent<Animator>();
        // The Trump ally gets the same loop events as the Trump boss.
        trumpAnimator.AddClipEndEvent(BossTrumpAnimatorStates.attack_throw_loop.ToString(), "ThrowingMoney", 0);
        trumpAnimator.AddClipEndEvent(BossTrumpAnimatorStates.attack_shooting_loop.ToString(), "ShootingBullet", 0);
        trumpAnimator.loopingStates = new[] { BossTrumpAnimatorStates.attack_throw_loop.ToString(), BossTrumpAnimatorStates.attack_shooting_loop.ToString() };
        trump.gameObject.AddComponent<BossTrumpAnimator>();
        trump.throwingOrigins = new[] { Point("ThrowOrigin", trump.transform, 0f, 0f) };
        trump.shootingOrigins = new[] { Point("ShootOrigin", trump.transform, 0f, 0f) };
        trump.moneyThrowingPrefab = Projectile<ProjectileCurveDamageToPlayer>("AllyMoney", prefabs);
        trump.shootingProjectilePrefab = Projectile<ProjectileStraightDamageToPlayer>("AllyTrumpBullet", prefabs);
        // Only projectile health is set on the Trump ally; its damage fields are left as they are.
        trump.moneyThrowHealth = 100f;
        trump.shootingProjectileHealth = 100f;
        boss.bossTrump = trump.gameObject;
        // The spawner receives Dr Alien only after all four allies are attached, so the prefab
        // carries their references.
        spawner.bossPrefab = boss.gameObject;
    }
}
