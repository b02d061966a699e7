/// <summary>
/// Holds the stage, level and star count of the last finished level plus an active flag; without
/// constructor arguments, stage and level are 1 and star is -1.
/// </summary>
public class LastFinishedLevelInfo
{
    public bool IsActived = false;
    public int stage = 1;
    public int level = 1;
    public int star = -1;

	public LastFinishedLevelInfo(int stage, int level, int star, bool actived = false)
    {
        this.stage = stage;
        this.level = level;
        this.star = star;
        this.IsActived = actived;
    }

    public LastFinishedLevelInfo() { }
}
