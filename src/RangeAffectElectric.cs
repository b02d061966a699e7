/*
 * An electric damage area that splits its total damage evenly across ticks and slows each enemy it
 * hits, then returns itself to SpawnerManager when the duration ends.
 */
using UnityEngine;

public class RangeAffectElectric : RangeAffect
{
    float damagePerRate;
    float speedDownPercent = 0.7f;

    public float SpeedDownPercent { get => speedDownPercent; set => speedDownPercent = value; }

    public override void StartAffect()
    {
        // Damage per tick is the total divided by the number of ticks: damage 30, duration 3 and
        // rate 0.5 give 6 ticks of 5 each. This must run after Init.
        damagePerRate = damage / (duration / affectRate);
        base.StartAffect();
    }
    protected override void Hide()
    {
        base.Hide();
        SpawnerManager.Instance.Destroy(gameObject);
    }
    protected override void Handle_Affect(RaycastHit2D[] hits)
    {
        DamageExtraInfomation damageInfo = new DamageExtraInfomation()
        {
            damageByWeapon = damageWeaponType,
            damageByType = DamagedByType.Electric,
        };
        // Every hit collider takes the tick damage as Electric damage and is slowed by
        // SpeedDownPercent.
        CommonHelper.Instance.DoDamageRaycastHits(hits, damagePerRate, damageInfo);
        CommonHelper.Instance.SlowDownEnemys(hits, SpeedDownPercent);
    }
    public override void Init(RangeAffectInfo info)
    {
        base.Init(info);
        // The cast needs the info to be a RangeAffectElectricInfo; a plain RangeAffectInfo throws
        // here.
        RangeAffectElectricInfo ranElectricInfo = (RangeAffectElectricInfo)info;
        SpeedDownPercent = ranElectricInfo.speedDownPercent;
    }
}
