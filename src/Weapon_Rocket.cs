/*
 * Special gun that fires a bazooka bullet from a random fire point each shot.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Gun properties: Special Gun of Player
/// </summary>
public class Weapon_Rocket : BaseWeapon
{
    protected override void Handle_Firing()
    {
        base.Handle_Firing();

        SpawnBullet();
    }

    void SpawnBullet()
    {
        GameObject bulletObj = SpawnerManager.Instance.Instantiate(bulletPrefab);
        Transform fireTrans = firePositions[Random.Range(0, firePositions.Length)];

        bulletObj.transform.position = fireTrans.position;
        bulletObj.transform.rotation = fireTrans.rotation;

        // The spawned prefab must carry BulletBazooka to receive direction and attributes.
        BulletBazooka bullet = bulletObj.GetComponent<BulletBazooka>();
        bullet.SetMoveDirection(fireTrans.up);

        bullet.SetAttributes(this);
        bullet.Active();
    }
}
