/// <summary>
/// Animation names of a boss: moving, idling, throws, rush, stun and remote attacks.
/// </summary>
public enum Boss02AnimationState
{
    move,
    idle,
    attack_throw_normal,
    rush_attack_start,
    attack_throw_2hands,
    stun,
    attack_remote_start,
    attack_remote_end,
}
