/// <summary>
/// Unique power-up kinds, with NONE as the default zero value.
/// </summary>
public enum POWER_UP_UNIQUE
{
    NONE,
    BARRIER,
    NIGHT_LIGHT,
    ENERGY_SHEILD
}
