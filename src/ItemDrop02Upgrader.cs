/// <summary>
/// Builds ItemDrop02 data for a given level, or for the current one, from the base upgrade values,
/// then adds the health percentage under this item's own keys.
/// </summary>
public class ItemDrop02Upgrader : BaseItemUpgrader<ItemDrop02Infor>
{
    /// <summary>
    /// This field has no initializer, so it stays 0 unless it is set elsewhere.
    /// </summary>
    public float baseHealthIncreasingPercent;

    public override ItemDrop02Infor GetCurrentInfor()
    {
        return GetInfor(currentLevel);
    }

    public override ItemDrop02Infor GetInfor(int level)
    {
        ItemDrop02Infor infor = new ItemDrop02Infor();
        infor= GetUpgradeInfor(infor, level);
        // The same value is copied for every level.
        infor.healthIncreasingPercent = baseHealthIncreasingPercent;

        return infor;
    }

    protected override void InitKeys()
    {
        levelKey = "ITEM02_LEVEL";
        unlocKey = "ITEM02_UNLOCK";
    }
}
