/*
 * Pairs an item prefab with an item upgrader and fetches that upgrader's stats: for the saved
 * current level when the level is negative, otherwise for the given level.
 */
using UnityEngine;

internal class ItemCreator {
	public GameObject itemPrefab;

	public BaseItemUpgrader<BaseItemInfor> itemUpgrader;

	public ItemCreator(GameObject grenadePrefab, BaseItemUpgrader<BaseItemInfor> itemUpgrader) {
        itemPrefab = grenadePrefab;
        this.itemUpgrader = itemUpgrader;
    }

	public BaseItemInfor GetItemInfor(int level = -1)
	{
	    BaseItemInfor info = null;
	    if (level < 0)
	    {
	        info = itemUpgrader.GetCurrentInfor();
	    }
	    else
	    {
	        info =itemUpgrader.GetInfor(level);
	    }
	    return info;
	}
}
