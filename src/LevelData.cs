// The saved record of one level: its stars and best score.
[System.Serializable]
public class LevelData
{
    public int index;
    public int stars;
    public int score;
}
