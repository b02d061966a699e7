/// <summary>
/// Health item data type, adding nothing to the BaseItemInfor fields.
/// </summary>
public class HealthItemInfor : BaseItemInfor
{
}
