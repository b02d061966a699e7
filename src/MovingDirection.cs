/// <summary>
/// Three movement directions; Vertical, the first, is the default value.
/// </summary>
public enum MovingDirection
{
    Vertical,
    Left,
    Right,
}
