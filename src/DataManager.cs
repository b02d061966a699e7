/*
 * Lazily created singleton whose constructor parses the bundled drop-rule JSON into rule lists
 * keyed by a stage-level string. GetDropItemLogics rebuilds that key from numbers to look a list
 * up.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class DataManager
{
    static DataManager _Instance;
    public static DataManager Instance
    {
        get
        {
            if (_Instance == null) _Instance = new DataManager();
            return _Instance;
        }
    }

    Dictionary<string, List<DropItemLogicBase>> _itemLogicsAllLevels;

    public Dictionary<string, List<DropItemLogicBase>> ItemLogicsOfAllLevels
    {
        get { return _itemLogicsAllLevels; }
        set { _itemLogicsAllLevels = value; }
    }

    public DataManager()
    {
        LoadStageItemLogics();
    }

    void LoadStageItemLogics()
    {
        // TypeNameHandling.Auto lets each JSON entry name its concrete rule subclass, so lists can
        // hold derived types rather than only the base.
        _itemLogicsAllLevels = JsonConvert.DeserializeObject<Dictionary<string, List<DropItemLogicBase>>>(
            CommonHelper.Instance.GetJsonTextFromResourcesFolder(ResourcePaths.DEFAULT_DROP_ITEMS_JSONDATA_PATH),
            new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.Auto});
    }

    public List<DropItemLogicBase> GetDropItemLogics(int stage, int level)
    {
        // Both numbers are zero-padded to two digits, so stage 3, level 12 inserts "03" and "12"
        // into the key format.
        var key = string.Format(GlobalConfigs.ITEM_DROP_KEY, stage.ToString("D2"), level.ToString("D2"));

        if (!_itemLogicsAllLevels.ContainsKey(key))
        {
            Debug.LogErrorFormat("Can't find any item logics on stage level: {0}-{1}", stage, level);
            // Callers get null for an unknown stage-level pair and must check before use.
            return null;
        }

        return _itemLogicsAllLevels[key];
    }
}
