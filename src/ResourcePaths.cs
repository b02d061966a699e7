/// <summary>
/// Holds resource path constants, here the path of the drop items JSON data.
/// </summary>
public static class ResourcePaths
{
    public const string DEFAULT_DROP_ITEMS_JSONDATA_PATH = "drop_items";
}
