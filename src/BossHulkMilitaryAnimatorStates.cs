/// <summary>
/// Boss animation states, with rush and remote attacks each split into staged phases.
/// </summary>
public enum BossHulkMilitaryAnimatorStates
{
    move,
    idle,
    attack_throw_normal,
    rush_attack_start,
    rush_attack_run,
    attack_throw_2hands,
    stun,
    attack_remote_start,
    attack_remote_loop,
    attack_remote_end,
}
