/*
 * RangeAffectElectricInfo adds a slow percentage to the area settings. The weapon fires one
 * BulletAnacondaBlood per firing, and the bullet copies the electric prefab and settings from it.
 */
using UnityEngine;
[System.Serializable]
public class RangeAffectElectricInfo : RangeAffectInfo
{
    public float speedDownPercent;
}
public class Weapon_AnacondaBlood : BaseWeapon
{
    [Header("Weapon Anaconda Blood")]
    public GameObject electricRangeAffectPrefab;
    public RangeAffectElectricInfo rangeAffectInfo;

    protected override void Handle_Firing()
    {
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

        BulletAnacondaBlood bullet = go.GetComponent<BulletAnacondaBlood>();
        // The bullet moves along the fire position's up axis, which matches BulletStraight's rule
        // that bullets point up. Attributes are set before Active.
        bullet.SetMoveDirection(firePosition.up);
        bullet.SetAttributes(this);
        bullet.Active();

    }
}
