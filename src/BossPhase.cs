/*
 * Boss attack selection shared by the subclasses. AddAttackMethod registers one delegate per skill
 * type, and PrepareSkillInfos must then copy those delegates into every skill. After that,
 * GetAttackMethod picks a phase by health ratio and a skill by random roll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class BossSkillInfo
{
    [Range(0, 1)] public float chance;
    public Action attackMethod;
    public abstract int GetSkillType();
}

[Serializable]
public class BossAttackInfo
{
    [Range(0, 1)] public float chance;
    public float delayAttack;
    public Action attackMethod;
}

[Serializable]
public abstract class BossPhaseInfo
{
    public float phaseHealthPercentage;

    protected bool IsSorted;

    public abstract BossSkillInfo[] GetSkillInfos();
}

public abstract class BossPhase : MonoBehaviour
{
    public abstract BossPhaseInfo[] GetBossPhaseInfos();
    protected bool IsSorted;
    protected Dictionary<int, Action> bossAttackMethodGroups = new Dictionary<int, Action>();

    public Action GetAttackMethod(float health, float maxHealth)
    {
        var healthPercentage = health / maxHealth;
        var phaseInfos = GetBossPhaseInfos();
        var skillInfos = phaseInfos[0].GetSkillInfos();
        // Phases are in ascending order, so the first threshold at or above the ratio wins.
        // Thresholds 0.3, 0.6, 1.0 at health 50/100 pick 0.6. Above all thresholds, phase 0 is
        // kept.
        foreach (var info in phaseInfos)
        {
            if (healthPercentage <= info.phaseHealthPercentage)
            {
                skillInfos = info.GetSkillInfos();
                break;
            }
        }

        var chance = UnityEngine.Random.Range(0f, 1f);
        var attackMethod = skillInfos[0].attackMethod;
        foreach (var attackable in skillInfos)
        {
            // Chances act as cumulative bounds. With 0.2, 0.7, 1.0, a roll of 0.5 picks the second
            // skill. A roll above every chance falls back to the first skill.
            if (chance <= attackable.chance)
            {
                attackMethod = attackable.attackMethod;
                break;
            }
        }

        return attackMethod;
    }

    public void AddAttackMethod(int type, Action method)
    {
        // The first registration per type wins and later ones are ignored.
        if (bossAttackMethodGroups.ContainsKey(type)) return;
        bossAttackMethodGroups.Add(type, method);
    }

    public void PrepareSkillInfos()
    {
        var phaseInfos = GetBossPhaseInfos();
        foreach (var info in phaseInfos)
        {
            var skillInfos = info.GetSkillInfos();
            foreach (var attackable in skillInfos)
            {
                // Every skill type must already be registered, or the Dictionary indexer throws
                // KeyNotFoundException.
                attackable.attackMethod = bossAttackMethodGroups[attackable.GetSkillType()];
            }
        }
    }
}
