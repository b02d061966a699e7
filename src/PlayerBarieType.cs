/// <summary>
/// Barrier condition levels, backed by int: NORMAL 0, WEAK 1, BROKEN 2.
/// </summary>
public enum PlayerBarieType : int
{
    NORMAL,
    WEAK,
    BROKEN,
}
