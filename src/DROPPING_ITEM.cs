/// <summary>
/// Four drop kinds, with HEALTH as the default zero value.
/// </summary>
public enum DROPPING_ITEM
{
    HEALTH,
    AMMO,
    GOLD,
    RUBY
}
