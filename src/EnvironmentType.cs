/// <summary>
/// Visual themes of a level, with Normal as the default zero value.
/// </summary>
public enum EnvironmentType
{
    Normal,
    Darkest,
    Fog,
    Snow
}
