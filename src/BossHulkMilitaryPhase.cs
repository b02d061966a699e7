/*
 * Holds the health-gated phase table for the HulkMilitary boss. Each phase's skill array is sorted
 * by chance, and the phase array is sorted by threshold, on first read. Later reads skip the sort
 * because the IsSorted flag stays set.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class BossHulkMilitaryPhaseInfo : BossPhaseInfo
{
    [Reorderable] public BossHulkMilitaryInfo[] skillInfos;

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

public class BossHulkMilitaryPhase : BossPhase
{
    public BossHulkMilitaryPhaseInfo[] phaseInfos;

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
