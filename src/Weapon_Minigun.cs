/*
 * Fires straight bullets from each muzzle in turn and spawns a muzzle flash after each bullet;
 * DeActive also stops its shooting animation.
 */
using UnityEngine;

public class Weapon_Minigun : BaseWeapon
{
    private int lastShootPositionIndex;

    protected override void Handle_Firing()
    {
        base.Handle_Firing();
        this.SpawnBullet();
        this.SpawnMuzzleFlash();
    }

    protected override void PlayShootingAnimation()
    {
        this.animator.enabled = true;
        base.PlayShootingAnimation();
    }

    private void SpawnBullet()
    {
        GameObject bulletObj = SpawnerManager.Instance.Instantiate(this.bulletPrefab);
        int shootPositionIndex = this.GetShootPositionIndex();
        Transform firePosition = this.firePositions[shootPositionIndex];
        bulletObj.transform.position = firePosition.position;
        bulletObj.transform.rotation = firePosition.rotation;
        BulletStraight bullet = bulletObj.GetComponent<BulletStraight>();
        // Bullets travel along the chosen muzzle's local up axis.
        bullet.SetMoveDirection(firePosition.up);
        bullet.SetAttributes(this);
        bullet.Active();
    }

    private int GetShootPositionIndex()
    {
        // Round robin over firePositions. lastShootPositionIndex starts at 0, so with three
        // muzzles the first shot uses index 1, then 2, 0, 1 and so on. With a single muzzle it
        // always returns 0.
        int index = this.lastShootPositionIndex + 1;
        if (index >= this.firePositions.Length)
            index = 0;
        this.lastShootPositionIndex = index;
        return index;
    }

    public override void DeActive()
    {
        base.DeActive();
        this.StopShootingAnimation();
    }
}
