/// <summary>
/// An enumeration of the game's screens and dialogs, with NONE as its first value.
/// </summary>
public enum MENU_OF_TUTS
{
    NONE,
    MAIN_MENU,
    STAGE,
    EQUIP,
    SHOP,
    UPGRADE_DIALOG,
    INGAME
}
