/// <summary>
/// Builds health item data for a given level, or for the current one, by filling a new object
/// through the base GetUpgradeInfor, and sets its own level and unlock keys.
/// </summary>
public class HealthItemUpgrader : BaseItemUpgrader<HealthItemInfor>
{
    public override HealthItemInfor GetCurrentInfor()
    {
        return GetInfor(currentLevel);
    }

    public override HealthItemInfor GetInfor(int level)
    {
        HealthItemInfor infor = new HealthItemInfor();
        infor=GetUpgradeInfor(infor, level);

        return infor;
    }

    protected override void InitKeys()
    {
		levelKey = "HEALTH_LEVEL";
        unlocKey = "HEALTH_UNLOCK";
    }
}
