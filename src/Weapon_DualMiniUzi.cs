/*
 * Alternates shots between two barrels. Each firing spawns one straight bullet from
 * firePositions[0] or firePositions[1] in turn, shows a muzzle flash at that barrel, and plays a
 * left or right shooting clip.
 */
using UnityEngine;

public class Weapon_DualMiniUzi : BaseWeapon
{
    private bool IsShootLeft = true;
    protected override void Handle_Firing()
    {
        base.Handle_Firing();
        ShootBullet();
    }

    private void ShootBullet()
    {
        // The flag flips before the bullet spawns, so the first shot goes left from index 0 and
        // the next goes right from index 1.
        if (IsShootLeft)
        {
            IsShootLeft = false;
            SpawnBullet(firePositions[0]);
        }
        else
        {
            IsShootLeft = true;
            SpawnBullet(firePositions[1]);
        }
    }

    private void SpawnBullet(Transform bulletTransform)
    {
        GameObject bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        bullet.transform.position = bulletTransform.position;
        bullet.transform.rotation = bulletTransform.rotation;
        BulletStraight bulletStraight = bullet.GetComponent<BulletStraight>();
        bulletStraight.SetMoveDirection(bulletTransform.up);
        bulletStraight.SetAttributes(this);
        bulletStraight.Active();

        SpawnMuzzleFlash(bulletTransform);
    }

    /// <summary>
    /// Left empty so that flashes come only from the per-barrel overload below.
    /// </summary>
    protected override void SpawnMuzzleFlash()
    {
        //Nothing
    }

    protected virtual void SpawnMuzzleFlash(Transform bulletTransform)
    {
        if (muzzlePrefab == null)
            return;
        // Parented to the weapon, then given the prefab's local scale and the barrel's world
        // position.
        GameObject muzzleFlash = SpawnerManager.Instance.Instantiate(muzzlePrefab, gameObject.transform, Vector2.zero);
        muzzleFlash.transform.localScale = muzzlePrefab.transform.localScale;
        muzzleFlash.transform.position = bulletTransform.position;
    }

    protected override void PlayShootingAnimation()
    {
        animator.enabled = true;
        // Picks the clip from the flag's value at call time, which ShootBullet flips on every
        // shot; the normalized time of 0 restarts the clip each time.
        if (IsShootLeft)
        {
            animator.Play("ShootLeft", -1, 0);

        }
        else
        {
            animator.Play("ShootRight", -1, 0);
        }
    }
}
