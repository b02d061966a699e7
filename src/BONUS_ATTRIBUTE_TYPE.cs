/// <summary>
/// Power-up kinds: the barriers add to the player's attributes, the vision items light the dark.
/// </summary>
public enum BONUS_ATTRIBUTE_TYPE
{
    BARRIER_DEFAULT,
    BARRIER_STONE,
    FLASH_LIGHT,
    NIGHT_VISION
}
