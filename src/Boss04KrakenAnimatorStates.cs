/// <summary>
/// Kraken animation names; close range and drum attacks have start and end parts.
/// </summary>
public enum Boss04KrakenAnimatorStates
{
    move,
    attack_throw_normal,
    attack_close_range_start,
    attack_close_range_end,
    attack_with_drum_start,
    attack_with_drum_end,
    attack_throw_ink,
    stun,
}
