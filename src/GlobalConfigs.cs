public static class GlobalConfigs
{
    // Key of a level's drop rules: stage and level, two digits each, e.g. "stage_01_level_03".
    public const string ITEM_DROP_KEY = "stage_{0}_level_{1}";
}
