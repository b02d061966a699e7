/*
 * Produces laser grenade info per level by running a fresh NormalGrenadeInfor through
 * GetUpgradeInfor. The unlock key is the item type's name with "_UNLOCK_KEY" appended.
 */
using UnityEngine;

public class GrenadeLaserUpgrader : BaseItemUpgrader<BaseItemInfor> {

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
        levelKey = ItemLevelSaveKey.LASER_GRENADE_LEVEL.ToString();
        unlocKey = ITEM_TYPE.LASER_GRENADE + "_UNLOCK_KEY";
    }

}
