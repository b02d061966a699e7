/// <summary>
/// Builds ItemDrop01 data for a given level, or for the current one, from the base upgrade values,
/// then adds the ammo percentage; InitKeys sets this item's own level and unlock keys.
/// </summary>
public class ItemDrop01Upgrader : BaseItemUpgrader<ItemDrop01Infor>
{
    public float baseAmmoIncreasingPercent = 0.5f;

    public override ItemDrop01Infor GetCurrentInfor()
    {
        return GetInfor(currentLevel);
    }

    public override ItemDrop01Infor GetInfor(int level)
    {
        ItemDrop01Infor infor = new ItemDrop01Infor();
        infor = GetUpgradeInfor(infor, level);
        // The percentage does not depend on level: level 1 and level 5 both get
        // baseAmmoIncreasingPercent, which is 0.5 by default.
        infor.ammoIncreasingPercent = baseAmmoIncreasingPercent;

        return infor;
    }

    protected override void InitKeys()
    {
        levelKey = "ITEM01_LEVEL";
        unlocKey = "ITEM01_UNLOCK";
    }
}
