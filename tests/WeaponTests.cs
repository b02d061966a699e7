using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    // A gun firing every 0.25 s with a 1 s reload, its clip loaded; time then stands at 0.1 s.
    static T Gun<T>(int ammoInClip, int maxClip) where T : BaseWeapon
    {
        T gun = Make.Add<T>("Gun");
        gun.fireRate = 0.25f;
        gun.ammoInClip = ammoInClip;
        gun.maxClip = maxClip;
        gun.intervalReloading = 1f;
        gun.SetAmmoFirstTime();
        Frames(1);
        return gun;
    }

    // The player's primary gun with its bullet, firing up from just above the gun.
    static Weapon_M4A1 M4A1()
    {
        Combat.Pool();
        GameObject bullet = Combat.Prefab("Bullet");
        bullet.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.5f);
        bullet.AddComponent<BulletStraight>();
        Weapon_M4A1 gun = Make.Add<Weapon_M4A1>("M4A1");
        gun.bulletPrefab = bullet;
        Transform firePosition = Make.Add<Transform>("FirePosition", gun.transform);
        firePosition.localPosition = new Vector3(0f, 1f, 0f);
        gun.firePositions = new[] { firePosition };
        gun.damage = 25f;
        gun.speedBullet = 10f;
        gun.layerMaskCollider = 1 << Combat.EnemyLayer;
        return gun;
    }

    /// <summary>
    /// Each frame advances the engine by a fixed 0.1 s, so Frames(10) covers exactly one second of
    /// game time.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineLoop.Step(0.1f);
    }

    [Fact]
    public void HoldingTheTriggerSpendsOneRoundFromTheClipEveryFireRate()
    {
        Game.Fresh();
        BaseWeapon gun = Gun<BaseWeapon>(30, 2);
        List<OnWeaponAttack> shots = Combat.Listen<OnWeaponAttack>();

        gun.Active();
        Frames(10);
        // A fireRate of 0.25 s yields four shots in the one-second window, one round each, so 30
        // drops to 26.
        Assert.Equal(4, shots.Count);
        Assert.Equal(26, gun.CurrentAmmoInClip);

        // After DeActive, five more frames add no shots, so firing depends on the gun being
        // active.
        gun.DeActive();
        Frames(5);
        Assert.Equal(4, shots.Count);
    }

    [Fact]
    public void AnEmptyClipReloadsFromTheBackpackAfterTheReloadTimeEvenWithTheTriggerLetGo()
    {
        Game.Fresh();
        BaseWeapon gun = Gun<BaseWeapon>(3, 2);
        List<Event_WeaponReloaded> reloaded = Combat.Listen<Event_WeaponReloaded>();

        // Three rounds empty the clip within the first second. The trigger is then released and
        // pressed again.
        gun.Active();
        Frames(10);
        gun.DeActive();
        gun.Active();
        // Nineteen frames after the first press no reload has happened yet. Two frames later (2.1
        // s in) it has.
        Frames(9);
        Assert.Empty(reloaded);
        Assert.Equal(0, gun.CurrentAmmoInClip);

        Frames(2);
        Assert.Same(gun, Assert.Single(reloaded).weapon);
        Assert.Equal(3, gun.CurrentAmmoInClip);
        // Reloading takes one clip from the backpack's two and deactivates the gun.
        Assert.Equal(1, gun.RestClip);
        Assert.False(gun.IsActive);
    }

    [Fact]
    public void WithTheBackpackEmptyAnEmptyGunNeitherFiresNorReloads()
    {
        Game.Fresh();
        // With maxClip 0 the backpack is empty from the start.
        BaseWeapon gun = Gun<BaseWeapon>(3, 0);
        List<OnWeaponAttack> shots = Combat.Listen<OnWeaponAttack>();
        List<Event_WeaponReloaded> reloaded = Combat.Listen<Event_WeaponReloaded>();

        gun.Active();
        Frames(10);
        gun.Active();
        // Thirty frames is three times the reload time, yet no reload event appears, no fourth
        // shot is fired and the clip stays empty.
        Frames(30);

        Assert.Equal(3, shots.Count);
        Assert.Empty(reloaded);
        Assert.False(gun.IsActive);
        Assert.Equal(0, gun.CurrentAmmoInClip);
    }

    [Fact]
    public void TheFastReloadingValueShortensTheReload()
    {
        Game.Fresh();
        // This is set before the gun is built.
        PlayerPrefsManager.SetFastReloadingValue(0.5f);
        BaseWeapon gun = Gun<BaseWeapon>(3, 2);

        gun.Active();
        Frames(10);
        // Sixteen frames in, the clip is already full. The previous reload test was still empty
        // nineteen frames in with the default value.
        Frames(6);

        Assert.Equal(3, gun.CurrentAmmoInClip);
    }

    [Fact]
    public void ForceReloadTopsUpAPartClipButLeavesAFullOne()
    {
        Game.Fresh();
        BaseWeapon gun = Gun<BaseWeapon>(3, 2);
        List<Event_WeaponReloaded> reloaded = Combat.Listen<Event_WeaponReloaded>();

        // ForceReload on a full clip produces no reload event, even after 1.5 s.
        gun.ForceReload();
        Frames(15);
        Assert.Empty(reloaded);

        gun.Active();
        // One frame of firing leaves the clip short but not empty.
        Frames(1);
        gun.DeActive();
        gun.ForceReload();
        Frames(11);
        Assert.Single(reloaded);
        Assert.Equal(3, gun.CurrentAmmoInClip);
        // Topping up a part clip refills it to 3 while the backpack keeps both clips.
        Assert.Equal(2, gun.RestClip);
    }

    [Fact]
    public void AGunPutAwayMidReloadReloadsWhenItIsTakenOutAgain()
    {
        Game.Fresh();
        BaseWeapon gun = Gun<BaseWeapon>(3, 2);
        gun.Active();
        Frames(10);

        // The GameObject is switched off before DeActive. Two seconds then pass with no reload, so
        // the timer does not run while the gun is put away.
        gun.gameObject.SetActive(false);
        gun.DeActive();
        Frames(20);
        Assert.Equal(0, gun.CurrentAmmoInClip);

        gun.gameObject.SetActive(true);
        // CheckAmmo after switching back on restarts the pending reload, which completes within
        // 1.1 s.
        gun.CheckAmmo();
        Frames(11);
        Assert.Equal(3, gun.CurrentAmmoInClip);
    }

    [Fact]
    public void M4A1BulletsFlyFromTheFirePositionAndDamageOnlyTheEnemyInTheirWay()
    {
        Game.Fresh();
        Weapon_M4A1 gun = M4A1();
        // With fireRate 5, only the first shot lands inside the one-second window, which leaves 29
        // rounds.
        gun.fireRate = 5f;
        gun.ammoInClip = 30;
        gun.SetAmmoFirstTime();
        GameObject zombie = Combat.ZombiePrefab(100f);
        // This enemy stands straight above the fire position, which sits 1 unit above the gun, so
        // the bullet flies 5 units (0.5 s at speed 10) to reach it. The second enemy is 2 units to
        // the side.
        BaseEnemy ahead = Combat.Spawn(zombie, new Vector2(0f, 6f));
        BaseEnemy aside = Combat.Spawn(zombie, new Vector2(2f, 6f));
        Frames(1);

        gun.Active();
        Frames(10);

        Assert.Equal(29, gun.CurrentAmmoInClip);
        // One hit of 25 damage on 100 health shows as 0.75.
        Assert.Equal(0.75f, Combat.HealthShown(ahead), 3);
        Assert.Equal(1f, Combat.HealthShown(aside));
        // FindObjectsOfType returns only active objects, so the spent bullet is either destroyed
        // or deactivated.
        Assert.Empty(Object.FindObjectsOfType<BulletStraight>());
    }

    [Fact]
    public void M4A1NeverRunsOutOfClipsInTheBackpack()
    {
        Game.Fresh();
        Weapon_M4A1 gun = M4A1();
        gun.fireRate = 0.25f;
        gun.ammoInClip = 2;
        // A single backpack clip and a two-round magazine make each two-second round empty and
        // reload the gun.
        gun.maxClip = 1;
        gun.intervalReloading = 1f;
        gun.SetAmmoFirstTime();
        Frames(1);

        for (int round = 0; round < 3; round++)
        {
            gun.Active();
            Frames(20);
            Assert.Equal(2, gun.CurrentAmmoInClip);
            // The backpack reads 10 after every round regardless of maxClip 1, so it does not
            // deplete for this gun.
            Assert.Equal(10, gun.RestClip);
        }
    }

    [Fact]
    public void AGrenadeExplodesWhereItLandsAndDamagesOnlyTheEnemiesInItsRadius()
    {
        Game.Fresh();
        Combat.Pool();
        GameObject zombie = Combat.ZombiePrefab(100f);
        // This enemy lies on the flight path but 5 units from the landing point.
        BaseEnemy byThrower = Combat.Spawn(zombie, new Vector2(0f, 1f));
        BaseEnemy inside = Combat.Spawn(zombie, new Vector2(1f, 6f));
        BaseEnemy outside = Combat.Spawn(zombie, new Vector2(4f, 6f));
        // This enemy sits √(1+0.25) ≈ 1.12 from the landing point, inside the radius, and its 40
        // health equals the grenade's damage.
        BaseEnemy weak = Combat.Spawn(Combat.ZombiePrefab(40f), new Vector2(-1f, 6.5f));
        List<OnEnemyDead> dead = Combat.Listen<OnEnemyDead>();
        GameObject prefab = Combat.Prefab("Grenade");
        prefab.AddComponent<NormalGrenadeMover>().speed = 10f;
        GrenadeNormal grenade = prefab.AddComponent<GrenadeNormal>();
        grenade.damage = 40f;
        grenade.radius = 2f;
        grenade.layerMaskCollider = 1 << Combat.EnemyLayer;
        Frames(1);

        // As the player throws one: a copy at his feet, its mover pointed at the touch.
        GameObject item = Object.Instantiate(prefab);
        item.SetActive(true);
        item.transform.position = Vector3.zero;
        // The flight to (0, 6) covers 6 units at speed 10, or 0.6 s.
        item.GetComponent<NormalGrenadeMover>().ToPosition = new Vector2(0f, 6f);
        item.GetComponent<BaseGrenade>().Active();
        // At 0.4 s the grenade is still in the air, so nothing is damaged yet.
        Frames(4);
        Assert.Equal(1f, Combat.HealthShown(inside));

        Frames(4);
        // By 0.8 s it has exploded. The enemy 1 unit away loses 40 of 100. The enemy 4 units away
        // and the one passed over take nothing.
        Assert.Equal(0.6f, Combat.HealthShown(inside), 3);
        Assert.Equal(1f, Combat.HealthShown(outside));
        Assert.Equal(1f, Combat.HealthShown(byThrower));
        // The 40-health enemy is the only death, so OnEnemyDead is raised just for lethal damage.
        Assert.Same(weak, Assert.Single(dead).deadEnemy);
        Assert.True(Combat.Shown("ExpExplosion(Clone)"));
        // Unity's overloaded == reports a destroyed object as null, so the thrown grenade removes
        // itself.
        Assert.True(item == null);
    }

    [Fact]
    public void AFireBallBurnsEveryZombieItOverlapsOnEachTick()
    {
        Game.Fresh();
        Combat.Player(100f);
        Combat.Pool();
        GameObject zombie = Combat.ZombiePrefab(100f);
        // The damage mask is matched against the Body child's layer, so the child is moved onto
        // the Zombie layer.
        zombie.transform.Find("Body").gameObject.layer = LayerMask.NameToLayer("Zombie");
        BaseEnemy left = Combat.Spawn(zombie, new Vector2(-0.5f, 3f));
        BaseEnemy right = Combat.Spawn(zombie, new Vector2(0.5f, 3f));
        BulletFireBall fireBall = Make.Add<CircleCollider2D>("FireBall").gameObject.AddComponent<BulletFireBall>();
        fireBall.GetComponent<CircleCollider2D>().radius = 1.5f;
        fireBall.lighting = Make.Add<SpriteRenderer>("Light", fireBall.transform);
        fireBall.damage = 20f;
        fireBall.layerMaskCollider = 1 << LayerMask.NameToLayer("Zombie");
        // Both zombies lie 0.5 units from the centre, well within the 1.5 radius.
        fireBall.transform.position = new Vector3(0f, 3f, 0f);

        fireBall.Active();
        Frames(1);

        // One tick of 20 damage on 100 health shows as 0.8 for each overlapped zombie.
        Assert.Equal(0.8f, Combat.HealthShown(left), 3);
        Assert.Equal(0.8f, Combat.HealthShown(right), 3);
    }

    [Fact]
    public void ASawBladeBouncesBackFromAWallOfTwoCollidersWhereTheyMeet()
    {
        Game.Fresh();
        Combat.Pool();
        int wallLayer = LayerMask.NameToLayer("Wall");
        // Two 1×5 boxes centred at y = ±2.5 form one wall face at about x = 2.5, meeting at y = 0,
        // where the blade travels.
        foreach (float y in new[] { -2.5f, 2.5f })
        {
            BoxCollider2D wall = Make.Add<BoxCollider2D>("Wall");
            wall.size = new Vector2(1f, 5f);
            wall.transform.position = new Vector3(3f, y, 0f);
            wall.gameObject.layer = wallLayer;
        }
        BulletSawBlade blade = Make.Add<CircleCollider2D>("Blade").gameObject.AddComponent<BulletSawBlade>();
        blade.transform.position = new Vector3(0.2f, 0f, 0f);
        blade.speed = 10f;
        blade.layerMaskCollider = 1 << wallLayer;
        blade.SetMoveDirection(new Vector2(1f, 0f));

        blade.Active();
        // In 0.8 s at speed 10 the blade covers 8 units. A single reversal near x ≈ 2.5 brings it
        // back past the origin. Reversing again on the second collider would carry it on to the
        // right, and no reversal would put it near x = 8.2.
        Frames(8);

        Assert.True(blade.IsActive);
        Assert.True(blade.transform.position.x < 0f);
    }
}

public class PlayerHealthTests
{
    [Fact]
    public void HurtLowersHealthAndRaisesOnPlayerHealthChange()
    {
        Game.Fresh();
        PlayerController player = Combat.Player(100f);
        List<OnPlayerHealthChange> changes = Combat.Listen<OnPlayerHealthChange>();

        player.Hurt(30f);

        Assert.Equal(70f, player.Health);
        OnPlayerHealthChange change = Assert.Single(changes);
        Assert.Equal(70f, change.currentHealth);
        Assert.Equal(-30f, change.changeValue);
    }

    [Fact]
    public void WhileTheShieldLastsItTakesOnlyThePenetratingPartAndHealthNone()
    {
        Game.Fresh();
        // The second argument sets a shield of 20.
        PlayerController player = Combat.Player(100f, 20f);

        // With 0.5 passed, the shield loses 15 of the 30, leaving 5.
        player.Hurt(30f, 0.5f);
        Assert.Equal(5f, player.Shield);
        player.Hurt(30f, 0.5f);
        // The next 15 exceeds the remaining 5. The shield stops at zero and the excess never
        // reaches health.
        Assert.Equal(0f, player.Shield);
        Assert.Equal(100f, player.Health);

        // Once the shield is gone, the full 30 comes off health.
        player.Hurt(30f, 0.5f);
        Assert.Equal(70f, player.Health);
    }

    [Fact]
    public void GodModeIgnoresHurt()
    {
        Game.Fresh();
        PlayerController player = Combat.Player(100f);

        // While god mode is on, even 500 damage leaves health untouched.
        player.SetActiveGodMod(true);
        player.Hurt(500f);
        Assert.Equal(100f, player.Health);

        player.SetActiveGodMod(false);
        player.Hurt(30f);
        Assert.Equal(70f, player.Health);
    }

    [Fact]
    public void AtZeroHealthThePlayerDiesOnceAndTakesNoMoreHurtOrHealth()
    {
        Game.Fresh();
        PlayerController player = Combat.Player(100f);
        List<OnPlayerDead> dead = Combat.Listen<OnPlayerDead>();
        int died = 0;
        player.OnPlayerDied = () => died++;

        // 100 − 60 leaves 40, which is not a death.
        player.Hurt(60f);
        Assert.Empty(dead);
        // The second hit crosses zero. Health is clamped to 0 and the death is raised once,
        // through both the event and the OnPlayerDied callback.
        player.Hurt(60f);
        player.Hurt(60f);
        // After death, further hurt and healing change nothing and raise no second death.
        player.AddHealth(50f);

        Assert.Single(dead);
        Assert.Equal(1, died);
        Assert.Equal(0f, player.Health);
    }
}
