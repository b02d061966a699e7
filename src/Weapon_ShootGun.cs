/*
 * Fires a fan of straight pellets from the first muzzle. Each firing rebuilds a list of angle and
 * direction pairs and shuffles it. A coroutine then spawns the pellets with tiny random gaps, so
 * the fan does not appear in a fixed order. On enable, a range marker is moved to limitRange along
 * its local y axis.
 */
using HA_Lib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon_ShootGun : BaseWeapon
{
    public Transform tranformForCalculate;
    [Header("Range")]
    public Transform boundRangeCollider;

    [Header("Weapon_ShootGun")]
    public int coupleBulletsMax = 1;
    public float angleSpread = 15f;
    public float limitRange = 2.5f;
    private List<DataBulletSpread> dataBulletSpread = new List<DataBulletSpread>();

    protected void OnEnable()
    {
        SetBoundRange();
    }

    void SetBoundRange()
    {
        if (boundRangeCollider == null)
        {
            Debug.LogError("Shotgun : Please add collider range for this weapons");
            return;
        }

        Vector2 newRangeLocalPosition = boundRangeCollider.localPosition;
        // Only y is changed; x is kept from the current local position.
        newRangeLocalPosition.y = limitRange;
        boundRangeCollider.localPosition = newRangeLocalPosition;
    }

    protected override void Handle_Firing()
    {
        base.Handle_Firing();

        CalculateSpreadPositions();

        StartCoroutine(SpawnBullets());

    }

    IEnumerator SpawnBullets()
    {
        for (int i = 0; i < dataBulletSpread.Count; i++)
        {
            SpawnBullet(dataBulletSpread[i]);
            // The first pellet spawns at once, and each later one follows after a random wait of 0
            // to 0.01 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.01f));
        }
    }

    private void SpawnBullet(DataBulletSpread dataBulletSpread)
    {
        GameObject bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        bullet.transform.position = firePositions[0].position;

        // The pellet keeps the fan angle for its rotation and moves along the matching unit
        // direction.
        bullet.transform.eulerAngles = dataBulletSpread.eulerAngles;
        BulletShootGun bulletShootGun = bullet.GetComponent<BulletShootGun>();
        bulletShootGun.SetMoveDirection(dataBulletSpread.direction);
        bulletShootGun.SetAttributes(this);
        bulletShootGun.Active();
    }


    void CalculateSpreadPositions()
    {
        dataBulletSpread = new List<DataBulletSpread>();

        DataBulletSpread dataBulletSpreadRoot = new DataBulletSpread(firePositions[0].transform.eulerAngles, firePositions[0].transform.up.normalized);
        dataBulletSpread.Add(dataBulletSpreadRoot);
        Vector3 firePos = firePositions[0].transform.position;

        Vector3 eulerAngles = firePositions[0].transform.eulerAngles;
        // Adds mirrored pairs at plus and minus angleSpread times i around the muzzle's z angle,
        // so the list holds 2 * coupleBulletsMax + 1 entries. With coupleBulletsMax 1, angleSpread
        // 15 and a muzzle at z 90, pellets sit at 90, 105 and 75 degrees. A value below 1 leaves
        // only the centre pellet.
        for (int i = coupleBulletsMax; i >= 1; i--)
        {
            Vector3 newAngle = eulerAngles;
            Vector2 direction = Vector2.zero;
            newAngle.z = eulerAngles.z + (angleSpread * (i));
            // tranformForCalculate is rotated only so its up vector can be read as the direction
            // for this angle; it is left at the last angle computed.
            tranformForCalculate.transform.eulerAngles = newAngle;
            direction = tranformForCalculate.transform.up.normalized;

            DataBulletSpread dataBulletAngle1 = new DataBulletSpread(newAngle, direction);
            dataBulletSpread.Add(dataBulletAngle1);

            newAngle = eulerAngles;
            newAngle.z = eulerAngles.z - (angleSpread * (i));
            tranformForCalculate.transform.eulerAngles = newAngle;
            direction = tranformForCalculate.transform.up.normalized;
            DataBulletSpread dataBulletAngle2 = new DataBulletSpread(newAngle, direction);
            dataBulletSpread.Add(dataBulletAngle2);
        }

        dataBulletSpread.Shuffle();
    }

}


[Serializable]
public class DataBulletSpread
{
    public Vector3 eulerAngles;
    public Vector2 direction;


    public DataBulletSpread(Vector3 angle, Vector2 direction)
    {
        this.eulerAngles = angle;
        this.direction = direction;
    }
}
