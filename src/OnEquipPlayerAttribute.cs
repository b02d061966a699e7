/// <summary>
/// Event payload carrying health and shield amounts, both zero by default.
/// </summary>
public class OnEquipPlayerAttribute : IEventParameterBase
{
    public float health = 0;
    public float shield = 0;
}
