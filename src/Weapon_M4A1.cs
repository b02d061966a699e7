/*
 * Primary gun that always holds ten clips' worth of ammo, refilled at start and after every
 * reload. Each shot spawns a straight bullet from a random fire point. Ammo drop logic skips this
 * weapon both when counting and when granting bonuses.
 */
using System.Collections;
using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Gun properties: Primary Gun of Player
/// </summary>
public class Weapon_M4A1: BaseWeapon 
{

    public override void Start ()
	{
        base.Start();

		// Example: an ammoInClip of 30 gives 300 rounds.
		currentAmmo = 10 * ammoInClip;
	}

	protected override IEnumerator Reload ()
	{
		yield return base.Reload ();

		currentAmmo = 10 * ammoInClip;
	}

    protected override void Handle_Firing()
    {
        base.Handle_Firing();

        SpawnBullet();
    }

    void SpawnBullet()
    {
        GameObject bulletObj = SpawnerManager.Instance.Instantiate(bulletPrefab);
        // Picks one of the fire points at random for each shot.
        Transform fireTrans = firePositions[UnityEngine.Random.Range(0, firePositions.Length)];

        bulletObj.transform.position = fireTrans.position;
        bulletObj.transform.rotation = fireTrans.rotation;

        BulletStraight bullet = bulletObj.GetComponent <BulletStraight>();
        bullet.SetMoveDirection(fireTrans.up);

        bullet.SetAttributes(this);
        bullet.Active();
    }
}
