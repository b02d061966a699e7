/*
 * After the base firing step, spawns a straight bullet at every fire position. Each bullet is
 * aimed outward along the line from the weapon's origin to that fire point, so several fire points
 * give a fan of shots.
 */
using UnityEngine;

public class Weapon_DragonCannon : BaseWeapon {

    protected override void Handle_Firing() {
        base.Handle_Firing();
        ShootingFireBalls();
    }

    /// <summary>
    /// Shootings the loop fire ball.
    /// </summary>
    private void ShootingFireBalls()
    {
        for (int i = 0; i < firePositions.Length; i++)
        {
            SpawnBullet(firePositions[i]);
        }
    }

    private void SpawnBullet(Transform bulletTransform)
    {
        var bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        bullet.transform.position = bulletTransform.position;
        // The offset from the weapon to the fire point sets the aim; the cast to Vector2 drops z.
        Vector2 dir = bulletTransform.position - gameObject.transform.position;
        BulletStraight bulletStraight = bullet.GetComponent<BulletStraight>();
        HA_RotateHelper.Instance.RotateByDirection(bullet, dir, 0.0f);
        bulletStraight.SetMoveDirection(dir);
        // Attributes are copied from this weapon before the bullet is activated.
        bulletStraight.SetAttributes(this);
        bulletStraight.Active();
    }
}
