/// <summary>
/// Marks a warning as either ordinary or dangerous.
/// </summary>
public enum WarningType
{
    Normal,
    Dangerous
}
