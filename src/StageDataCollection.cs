/*
 * Serializable wrapper around the list of all stage data.
 */
using System.Collections.Generic;

[System.Serializable]
public class StageDataCollection
{
    public List<StageData> stageData = new List<StageData>();
}
