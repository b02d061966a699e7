/// <summary>
/// Anything usable through a single parameterless Use call.
/// </summary>
public interface IUseable
{
    void Use();
}
