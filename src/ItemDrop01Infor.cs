/// <summary>
/// Item data that adds an ammo increase percentage to BaseItemInfor.
/// </summary>
public class ItemDrop01Infor : BaseItemInfor
{
    public float ammoIncreasingPercent;


}
