/// <summary>
/// Skill ids that BossIronMan.InitBossPhase binds; the missile levels index missileCountLevels.
/// </summary>
public enum BossIronManSkill
{
    Attack_Missile = 0,
    Attack_Laser = 1,
    Attack_Missile_Rain = 2,
    Attack_Missile_then_Laser = 3,
    Attack_Missile_then_Missile_Rain = 4,
    Attack_Laser_then_Missile_Rain = 5,
    Attack_Missile_Level_2 = 6,
    Attack_Missile_Level_3 = 7,
}
