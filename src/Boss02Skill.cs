/// <summary>
/// Skills of this boss: single attacks, a rush, and chains of them.
/// </summary>
public enum Boss02Skill
{
    Attack_Normal,
    Attack_with_Remote,
    Skill_Rush,
    Attack_2Hands,
    Attack_Normal_x2_Times,
    Attack_Normal_x3_Times,
    Attack_Normal_then_Rush,
    Attack_Normal_then_2Hands,
    Attack_2Hands_then_rush,
    Attack_2Hands_x2_Times,
}
