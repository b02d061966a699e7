/*
 * A straight bullet that drops an electric damage area where it hits. Its prefab and area settings
 * are copied from the firing weapon in SetAttributes.
 */
using UnityEngine;

public class BulletAnacondaBlood : BulletStraight
{
    GameObject electricRangeAffectPrefab;
    RangeAffectInfo rangeAffectInfo;

    public override void SetAttributes(BaseWeapon baseWeapon)
    {
        base.SetAttributes(baseWeapon);

        // The cast needs the firing weapon to be a Weapon_AnacondaBlood; any other weapon throws
        // here.
        Weapon_AnacondaBlood wAnaconda = (Weapon_AnacondaBlood)baseWeapon;
        electricRangeAffectPrefab = wAnaconda.electricRangeAffectPrefab;
        rangeAffectInfo = wAnaconda.rangeAffectInfo;
    }
    protected override void OnHitCollider(RaycastHit2D hit)
    {
        // The outline wall removes the bullet with no effects. The Wall layer adds an impact and
        // an electric area before hiding. Any other hit deals damage and leaves an area, and this
        // method does not hide the bullet in that case.
        if(hit.collider.gameObject.layer == outLineWallLayer)
        {
            HideBullet();
        }else if(hit.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            SpawnImpactEffect(hit.point);
            SpawnElectricRangeAffect();
            HideBullet();
        }
        else
        {
            OnHitDamageableCollider(hit);
            SpawnElectricRangeAffect();
        }
    }

    protected void SpawnElectricRangeAffect()
    {
        // The area spawns at the bullet's own position and starts at once with the copied
        // settings.
        GameObject go = SpawnerManager.Instance.Instantiate(electricRangeAffectPrefab);
        go.transform.position = gameObject.transform.position;

        RangeAffectElectric rangeAffect = go.GetComponent<RangeAffectElectric>();
        rangeAffect.Init(rangeAffectInfo);

        rangeAffect.StartAffect();
    }
}
