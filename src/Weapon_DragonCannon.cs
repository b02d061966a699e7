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
        var _tf = bulletTransform;
        bullet.transform.position = _tf.position;
        Vector2 dir = _tf.position - gameObject.transform.position;
        BulletStraight bullet_Stagger = bullet.GetComponent<BulletStraight>();
        HA_RotateHelper.Instance.RotateByDirection(bullet, dir, 0.0f);
        bullet_Stagger.SetMoveDirection(dir);
        bullet_Stagger.SetAttributes(this);
        bullet_Stagger.Active();
    }
}
