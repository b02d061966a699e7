/*
 * Serializable quest goal data: a float target plus rewards, each a reward type and amount.
 */
using System;
using UnityEngine;

[Serializable]
public class QuestTargetData
{
    public float target;
    public QuestReward[] questRewards;
}

[Serializable]
public class QuestReward
{
    public QuestRewardType rewardType;
    public float amount;
}
