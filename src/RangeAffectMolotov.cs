using UnityEngine;

/// <summary>
/// The fire a molotov leaves where it lands: for its duration it burns everything in range every
/// affectRate seconds, sharing the damage out over the ticks, and slows the burning enemies down.
/// </summary>
public class RangeAffectMolotov : RangeAffect
{
    float damagePerRate;
    float speedDownPercent = 0.7f;

    public float SpeedDownPercent { get => speedDownPercent; set => speedDownPercent = value; }

    public override void StartAffect()
    {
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
            damageByType = DamagedByType.Normal,
        };
        CommonHelper.Instance.DoDamageRaycastHits(hits, damagePerRate, damageInfo);
        CommonHelper.Instance.SlowDownEnemys(hits, SpeedDownPercent);
    }
}
