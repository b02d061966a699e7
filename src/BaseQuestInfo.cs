/// <summary>
/// Holds a quest's title, gold and ruby rewards, progress toward a target, and an unlock flag; the
/// constructor leaves ruby at 0 and isUnlock false.
/// </summary>
public class BaseQuestInfo
{
    public BaseQuestInfo(string title, int gold, float current, float target)
    {
        this.title = title;
        this.gold = gold;
        this.current = current;
        this.target = target;
    }

    public string title;
    public float target;
    public float current;
    public int gold;
    public int ruby;
    public bool isUnlock;
}
