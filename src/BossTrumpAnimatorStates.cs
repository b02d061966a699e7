/// <summary>
/// Boss animation names; throwing and shooting have start, loop and end parts.
/// </summary>
public enum BossTrumpAnimatorStates
{
    Move,
    Stun,
    attack_throw_start,
    attack_throw_loop,
    attack_throw_end,
    attack_shooting_start,
    attack_shooting_loop,
    attack_shooting_end,
    attack_short_range_start,
    attack_short_range_loop,
}
