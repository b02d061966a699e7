/*
 * Saved quest progress: a progress value, a current target index and reward flags, starting empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class QuestItemSaveData
{
    public float CurrentProgressValue;
    public List<bool> QuestTargetsRewarded = new List<bool>();
    public int CurrentTargetIndex;
}
