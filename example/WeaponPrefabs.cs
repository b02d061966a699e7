// The guns the shop sells besides the primary gun and its straight-bullet kin (LevelPrefabs.M4A1): each with its own
// weapon class, its bullet and muzzles. A gun is built in the main menu and carried into the level, so these are
// assets, not scene objects: they live on across scenes under an inactive root, made once per run.
using UnityEngine;

public static class WeaponPrefabs
{
    static Transform assets;

    // The gun of this name: FlameGun, BladeGun, ShotGun, Chainsaw, Rocket or MiniGun.
    public static GameObject Get(string name)
    {
        if (assets == null)
        {
            assets = MainMenuScene.Prefabs();
            Object.DontDestroyOnLoad(assets.gameObject);
            FlameGun();
            BladeGun();
            ShotGun();
            Chainsaw();
            Rocket();
            MiniGun();
        }
        return assets.Find(name).gameObject;
    }

    // A gun of class T whose shots hit zombies and end at the screen's edges, with a muzzle a unit ahead of it.
    static T Gun<T>(string name) where T : BaseWeapon
    {
        T gun = Make.Add<T>(name, assets);
        gun.speedBullet = 20f;
        gun.layerMaskCollider = (1 << LevelPrefabs.ZombieLayer) | (1 << LevelPrefabs.BoundLayer);
        gun.firePositions = new[] { Muzzle("FirePosition", gun.transform, 0f) };
        return gun;
    }

    static Transform Muzzle(string name, Transform gun, float x)
    {
        Transform muzzle = Make.Add<Transform>(name, gun);
        muzzle.localPosition = new Vector3(x, 1f, 0f);
        return muzzle;
    }

    // A bullet with a box of this size that ends at the screen's edges.
    static T Bullet<T>(string name, Vector2 size) where T : BaseBullet
    {
        BoxCollider2D box = Make.Add<BoxCollider2D>(name, assets);
        box.size = size;
        T bullet = box.gameObject.AddComponent<T>();
        bullet.outLineWallLayer = LevelPrefabs.BoundLayer;
        return bullet;
    }

    // An effect that goes away by itself after some seconds.
    static GameObject Effect(string name, float seconds)
    {
        AutoDestroy effect = Make.Add<AutoDestroy>(name, assets);
        effect.delay = seconds;
        return effect.gameObject;
    }

    // The flame gun: its first shot lights a flame on the muzzle, every later shot lights it again, and each time it
    // burns every zombie in its reach.
    static void FlameGun()
    {
        Weapon_FlameThrower gun = Gun<Weapon_FlameThrower>("FlameGun");
        gun.layerMaskCollider = 1 << LevelPrefabs.ZombieLayer;
        BoxCollider2D reach = Make.Add<BoxCollider2D>("Flame", assets);
        reach.size = new Vector2(1.5f, 4f);
        reach.offset = new Vector2(0f, 2f);
        BulletFlameThrower flame = reach.gameObject.AddComponent<BulletFlameThrower>();
        flame.flameParticle = Make.Add<ParticleSystem>("FlameParticle", flame.transform);
        flame.flameParticle.gameObject.AddComponent<ParticleFlameCollision>().bulletFlameThrower = flame;
        gun.bulletPrefab = flame.gameObject;
    }

    // The blade gun: a saw blade that cuts through the zombies on its way and, after a while, bursts into smaller
    // blades flying all round.
    static void BladeGun()
    {
        Weapon_SawBlade gun = Gun<Weapon_SawBlade>("BladeGun");
        BulletSawBlade blade = Blade("Blade");
        blade.childBladePrefab = Blade("ChildBlade").gameObject;
        blade.transformForCalculateChildDirection = Make.Add<Transform>("ChildDirection", blade.transform);
        gun.bulletPrefab = blade.gameObject;
    }

    static BulletSawBlade Blade(string name)
    {
        BulletSawBlade blade = Make.Add<CircleCollider2D>(name, assets).gameObject.AddComponent<BulletSawBlade>();
        blade.outLineWallLayer = LevelPrefabs.BoundLayer;
        return blade;
    }

    // The shotgun: a fan of pellets that knock the zombies back and end at the edge of its range.
    static void ShotGun()
    {
        Weapon_ShootGun gun = Gun<Weapon_ShootGun>("ShotGun");
        gun.limitRange = 6f;
        gun.tranformForCalculate = Make.Add<Transform>("SpreadDirection", gun.transform);
        BoxCollider2D range = Make.Add<BoxCollider2D>("Range", gun.transform);
        range.size = new Vector2(20f, 0.5f);
        range.gameObject.layer = LevelPrefabs.BoundLayer;
        gun.boundRangeCollider = range.transform;
        gun.bulletPrefab = Bullet<BulletShootGun>("Pellet", new Vector2(0.2f, 0.3f)).gameObject;
    }

    // The chainsaw, a gun with no firing of its own: each shot's muzzle effect is the saw's bite, whose shooting clip
    // ends in the event that sets it on, and it cuts the zombies just ahead of it once.
    static void Chainsaw()
    {
        BaseWeapon gun = Make.Add<BaseWeapon>("Chainsaw", assets);
        gun.firePositions = new[] { Muzzle("FirePosition", gun.transform, 0f) };
        GameObject bite = Effect("Bite", 1.5f);
        BoxCollider2D reach = bite.AddComponent<BoxCollider2D>();
        reach.size = new Vector2(1.5f, 2f);
        reach.offset = new Vector2(0f, 1f);
        Animator animator = bite.AddComponent<Animator>();
        animator.defaultState = "Shooting";
        animator.AddClipEndEvent("Shooting", "Active");
        BulletChainSaw saw = bite.AddComponent<BulletChainSaw>();
        saw.damage = 100f;
        saw.layerMaskCollider = 1 << LevelPrefabs.ZombieLayer;
        gun.muzzlePrefab = bite;
    }

    // The rocket launcher: a rocket, trailing smoke, that blows up on the first zombie it meets and hurts every zombie
    // around.
    static void Rocket()
    {
        Weapon_Rocket gun = Gun<Weapon_Rocket>("Rocket");
        BulletBazooka rocket = Bullet<BulletBazooka>("RocketBullet", new Vector2(0.3f, 0.6f));
        rocket.colliderExp = rocket.gameObject.AddComponent<CircleCollider2D>();
        rocket.colliderExp.radius = 3f;
        rocket.colliderExp.enabled = false;
        rocket.layerExplosionCheck = 1 << LevelPrefabs.ZombieLayer;
        rocket.expPrefab = Effect("RocketExplosion", 0.5f);
        rocket.particleSmokeTrail = Effect("SmokeTrail", 3f);
        rocket.soundEplosion = new AudioClipExtend { clip = new AudioClip("RocketExplosion") };
        gun.bulletPrefab = rocket.gameObject;
    }

    // The minigun: straight bullets from its three barrels in turn, its shooting animation on while it fires.
    static void MiniGun()
    {
        Weapon_Minigun gun = Gun<Weapon_Minigun>("MiniGun");
        gun.gameObject.AddComponent<Animator>();
        gun.firePositions = new[] { Muzzle("FirePositionLeft", gun.transform, -0.2f), gun.firePositions[0], Muzzle("FirePositionRight", gun.transform, 0.2f) };
        gun.bulletPrefab = Bullet<BulletStraight>("MiniGunBullet", new Vector2(0.2f, 0.5f)).gameObject;
    }
}
