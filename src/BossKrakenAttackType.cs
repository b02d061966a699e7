/// <summary>
/// Skill ids that Boss04KrakenChild.InitBossPhase binds.
/// </summary>
public enum BossKrakenAttackType
{
    /// <summary>
    /// Values start at 1, so an unset zero matches no attack.
    /// </summary>
    Attack_Throwing = 1,
    Attack_Close_Range = 2,
    Attack_Throw_Ink = 3,
    Attack_Power_Jump = 4,
    Attack_Throwing_x2_Times = 5,
    Attack_Throwing_x3_Times = 6,
    /// <summary>
    /// The combined attacks come after the single ones.
    /// </summary>
    Attack_Throwing_then_Power_Jump = 7,
    Attack_Throw_Ink_then_Power_Jump = 8,
    Attack_Throw_Ink_then_Throwing = 9,
}
