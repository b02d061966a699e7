/*
 * Sets up the IronMan boss's phases and skills in the inspector. Each skill maps its
 * BossIronManSkill enum to an int key for BossPhase's delegate lookup. Skills are sorted by chance
 * and phases by health threshold once, on first read.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class BossIronManSkillInfo : BossSkillInfo
{
    public BossIronManSkill type;

    /// <summary>
    /// This int is the dictionary key that AddAttackMethod and PrepareSkillInfos share, so the enum
    /// value must match the key used at registration.
    /// </summary>
    public override int GetSkillType()
    {
        return (int) type;
    }
}

[Serializable]
public class BossIronManPhaseInfo : BossPhaseInfo
{
    [Reorderable] public BossIronManSkillInfo[] skillInfos;

    public override BossSkillInfo[] GetSkillInfos()
    {
        if (!IsSorted)
        {
            skillInfos = skillInfos.OrderBy(x => x.chance).ToArray();
            IsSorted = true;
        }

        return skillInfos;
    }
}

public class BossIronManPhase : BossPhase
{
    public BossIronManPhaseInfo[] phaseInfos;

    public override BossPhaseInfo[] GetBossPhaseInfos()
    {
        if (!IsSorted)
        {
            phaseInfos = phaseInfos.OrderBy(x => x.phaseHealthPercentage).ToArray();
            IsSorted = true;
        }

        return phaseInfos;
    }
}
