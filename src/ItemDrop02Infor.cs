/// <summary>
/// Item data that adds a health increase percentage to BaseItemInfor.
/// </summary>
public class ItemDrop02Infor :BaseItemInfor
{
    public float healthIncreasingPercent;
}
