/*
 * Sets up the Kraken boss's phases and attacks in the inspector. BossKrakenAttackType becomes the
 * int key that BossPhase uses to find an attack delegate. Both arrays are sorted ascending exactly
 * once, then the cached order is returned.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class BossKrakenSkillInfo : BossSkillInfo
{
    public BossKrakenAttackType type;

    /// <summary>
    /// The cast enum value must match the key passed to AddAttackMethod, or PrepareSkillInfos finds
    /// no delegate.
    /// </summary>
    public override int GetSkillType()
    {
        return (int) type;
    }
}

[Serializable]
public class BossKrakenPhaseInfo : BossPhaseInfo
{
    [Reorderable] public BossKrakenSkillInfo[] skillInfos;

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

public class BossKrakenPhase : BossPhase
{
    public BossKrakenPhaseInfo[] phaseInfos;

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
