/// <summary>
/// How a touch aims the gun: MODE1 aims at a point offset from the finger, MODE2 keeps the angle
/// between the gun and the finger from when the touch started.
/// </summary>
public enum CONTROL_MODE
{
    MODE1,
    MODE2,
}
