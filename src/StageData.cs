/*
 * Serializable stage entry holding its index and its levels' data.
 */
using System.Collections.Generic;

[System.Serializable]
public class StageData
{
    public int index;
    public List<LevelData> levelData = new List<LevelData>();
}
