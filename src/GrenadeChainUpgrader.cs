/*
 * Builds chain grenade info for any level by passing a new NormalGrenadeInfor through
 * GetUpgradeInfor. InitKeys sets the level save key and an unlock key made of the item type name
 * plus "_UNLOCK_KEY".
 */
using UnityEngine;

public class GrenadeChainUpgrader : BaseItemUpgrader<BaseItemInfor> {

    public override BaseItemInfor GetCurrentInfor()
    {
        return GetInfor(currentLevel);
    }

    public override BaseItemInfor GetInfor(int level)
    {
        BaseItemInfor infor = new NormalGrenadeInfor();
        infor = GetUpgradeInfor(infor, level);

        return infor;
    }

    protected override void InitKeys()
    {
        levelKey = ItemLevelSaveKey.CHAIN_GRENADE_LEVEL.ToString();
        unlocKey = ITEM_TYPE.CHAIN_GRENADE + "_UNLOCK_KEY";
    }

}
