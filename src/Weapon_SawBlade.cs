using UnityEngine;

/// <summary>
/// Gun properties: Grandry
/// </summary>
public class Weapon_SawBlade : BaseWeapon
{

    [Header("Blade Gun Bullets Configs")]
    public float totalBladeGunChildCreated = 3f;

    protected override void Handle_Firing()
    {
        base.Handle_Firing();

        SpawnBullet();
    }

    void SpawnBullet()
    {
        GameObject bulletObj = SpawnerManager.Instance.Instantiate(bulletPrefab);
        Transform fireTrans = firePositions[0];

        bulletObj.transform.position = fireTrans.position;
        bulletObj.transform.rotation = fireTrans.rotation;

        // Chỉ bắn ra 1 viên đầu tiên số lượng viên > 1 sẻ được spawn viên con rồi destroy viên này đi => ảo mắt
		BulletSawBlade bullet = bulletObj.GetComponent<BulletSawBlade>();
        bullet.totalChildCreate = Mathf.RoundToInt(totalBladeGunChildCreated);
        bullet.IsCreateChildBlade = true; // Create all child blade cho viên đầu
        bullet.SetMoveDirection(fireTrans.up);

        bullet.SetAttributes(this);
        bullet.Active();
    }
}
