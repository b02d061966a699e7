/*
 * Serializable quest progress in which only Goal and Progress are data members. Completion is
 * derived, so a goal of 5 counts as completed from a progress of 5.
 */
using System.Runtime.Serialization;

[System.Serializable]
[DataContract]
public class InfinityGauntletQuestData
{
    [DataMember]
    public int Goal;

    bool isCompleted = false;

    [DataMember]
    public int Progress = 0;

    public InfinityGauntletQuestData(int goal)
    {
        Goal = goal;
    }

    public bool IsCompleted
    {
        get { return Progress >= Goal; }
    }

    public void AddProgress(int amount)
    {
        Progress += amount;
    }
}
