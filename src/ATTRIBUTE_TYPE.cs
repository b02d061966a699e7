/// <summary>
/// Kinds of base attribute an attribute information names: health or shield.
/// </summary>
public enum ATTRIBUTE_TYPE
{
    HEALTH,
    SHIELD
}
