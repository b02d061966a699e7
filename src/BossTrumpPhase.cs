/*
 * Sets up the Trump boss's phases and skills in the inspector. BossTrumpSkill is the int key for
 * the shared attack lookup. Skills are sorted by chance and phases by health threshold on first
 * access, and the sorted arrays are then reused.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class BossTrumpSkillInfo : BossSkillInfo
{
    public BossTrumpSkill type;

    /// <summary>
    /// Must equal the type key passed to AddAttackMethod for this skill's delegate.
    /// </summary>
    public override int GetSkillType()
    {
        return (int) type;
    }
}

[Serializable]
public class BossTrumpPhaseInfo : BossPhaseInfo
{
    [Reorderable] public BossTrumpSkillInfo[] skillInfos;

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

public class BossTrumpPhase : BossPhase
{
    public BossTrumpPhaseInfo[] phaseInfos;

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
