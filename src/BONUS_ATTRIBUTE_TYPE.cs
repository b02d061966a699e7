/// <summary>
/// Power-up kinds: the barriers add to the player's attributes, the vision items light the dark, the energy shield blows up when the shield is gone.
/// </summary>
public enum BONUS_ATTRIBUTE_TYPE
{
    BARRIER_DEFAULT,
    BARRIER_STONE,
    FLASH_LIGHT,
    NIGHT_VISION,
    ENERGY_SHEILD
}
