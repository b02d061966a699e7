/*
 * A boss skill entry whose skill type is its Boss02Skill value as an int.
 */
using System;

[Serializable]
public class BossHulkMilitaryInfo : BossSkillInfo
{
    public Boss02Skill type;

    public override int GetSkillType()
    {
        return (int) type;
    }
}
