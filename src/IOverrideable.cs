/// <summary>
/// A single OverrideCommonSettings flag that can be read and set.
/// </summary>
public interface IOverrideable
{
    bool OverrideCommonSettings { get; set; }
}
