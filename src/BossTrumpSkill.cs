/// <summary>
/// Skill ids that BossTrump.InitBossPhase binds: throwing at levels 1 to 3, the short range attack,
/// then shooting at levels 1 to 3.
/// </summary>
public enum BossTrumpSkill
{
    Attack_Throwing_Level_1 = 0,
    Attack_Throwing_Level_2 = 1,
    Attack_Throwing_Level_3 = 2,
    Attack_Short_Range = 3,
    Attack_Shooting_Level_1 = 4,
    Attack_Shooting_Level_2 = 5,
    Attack_Shooting_Level_3 = 6,
}
