/// <summary>
/// Three facing values, with MIDDLE as the default zero value.
/// </summary>
public enum FACE_DIRECTION
{
    MIDDLE,
    LEFT,
    RIGHT,
}
