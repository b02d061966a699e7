/// <summary>
/// Anything carrying an OpCoin Cost that can be read and set.
/// </summary>
public interface IEquipmentInfor
{
    OpCoin Cost { get; set; }
}
