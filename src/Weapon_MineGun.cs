/*
 * Fires one land mine from the first fire position toward the world point under the mouse cursor.
 */
using UnityEngine;

public class Weapon_MineGun : BaseWeapon {

    protected override void Handle_Firing() {
        base.Handle_Firing();
        SpawnBullet(firePositions[0]);
    }
    
    private void SpawnBullet(Transform bulletTransform) {
        var bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        bullet.transform.position = bulletTransform.position;
        BulletLandMine bullletLandMine = bullet.GetComponent<BulletLandMine>();
        //set destination
        bullletLandMine.SetDestination((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
        bullletLandMine.SetAttributes(this);
        bullletLandMine.Active();
    }
}
