/*
 * A weapon that spawns one BulletBarretM82A1 per firing from a random fire position. Its explosion
 * chance, damage and radius are copied into the bullet for BulletFeatureHitExplosion.
 */
using UnityEngine;

public class Weapon_Barret_M82A1 : BaseWeapon
{
    [Header("Barret M82A1")]
    public float hitExplosionChance;
    public float hitExplosionDamage;
    public float hitExplosionRadius;

    protected override void Handle_Firing() {
        base.Handle_Firing();
        SpawnBullet();
    }
    void SpawnBullet()
    {
        GameObject go = SpawnerManager.Instance.Instantiate(bulletPrefab);

        // The integer Random.Range excludes its upper bound, so any fire position can be picked.
        Transform firePosition = firePositions[Random.Range(0, firePositions.Length)];
        go.transform.position = firePosition.position;
        go.transform.rotation = firePosition.rotation;

        BulletBarretM82A1 bullet = go.GetComponent<BulletBarretM82A1>();
        // Direction comes from the fire position's up axis. Attributes are copied before Active
        // starts the bullet.
        bullet.SetMoveDirection(firePosition.up);
        bullet.SetAttributes(this);
        bullet.Active();

    }
}
