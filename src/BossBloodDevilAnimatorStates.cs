/// <summary>
/// Boss animation states, with the laser attack split into start, firing and end phases.
/// </summary>
public enum BossBloodDevilAnimatorStates
{
    Move,
    Attack_Normal,
    Attack_Laser_Start,
    Attack_Laser_Firing,
    Attack_Laser_End,
}
