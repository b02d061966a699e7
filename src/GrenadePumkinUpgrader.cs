/*
 * Produces pumkin grenade info per level by running a new NormalGrenadeInfor through
 * GetUpgradeInfor. InitKeys builds the unlock key from the item type name plus "_UNLOCK_KEY".
 */
using UnityEngine;

public class GrenadePumkinUpgrader : BaseItemUpgrader<BaseItemInfor> {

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
        levelKey = ItemLevelSaveKey.PUMKIN_GRENADE_LEVEL.ToString();
        unlocKey = ITEM_TYPE.PUMKIN_GRENADE + "_UNLOCK_KEY";
    }

}
