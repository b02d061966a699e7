/*
 * Holds the upgraders for the normal, fire and ice grenades. Each GetInfor creates its own
 * concrete info class, runs it through the base class's GetUpgradeInfor, and returns it.
 * GetCurrentInfor asks for currentLevel. The concrete class matters because
 * PlayerEquipmentsManager casts the results to FireGrenadeInfor, IceGrenadeInfor or
 * NormalGrenadeInfor.
 */
using UnityEngine;

public class FireGrenadeUpgrader : BaseItemUpgrader<BaseItemInfor> {
    public float baseEnemyMovingDecreasingPercent;
    public float baseFireRate;

    /// <summary>
    /// This returns the info for the stored currentLevel, which is what build calls with a negative
    /// level receive.
    /// </summary>
    public override BaseItemInfor GetCurrentInfor() {
        return this.GetInfor(currentLevel);
    }

    public override BaseItemInfor GetInfor(int level) {
        BaseItemInfor infor = new FireGrenadeInfor();
        // The slowdown and fire rate are set after the base pass from fixed fields, so they stay
        // the same at every level.
        infor = GetUpgradeInfor(infor, level);
        ((FireGrenadeInfor) infor).zombieMovingDecreasingPercent = baseEnemyMovingDecreasingPercent;
        ((FireGrenadeInfor) infor).fireRate = baseFireRate;
        return infor;
    }

    protected override void InitKeys() {
        // The level key comes from an enum name, while the unlock key is a literal.
        levelKey = ItemLevelSaveKey.FIRE_GRE_LEVEL.ToString();
        unlocKey = "FIRE_GRE_UNLOCK";
    }
}
public class IceGrenadeUpgrader : BaseItemUpgrader<BaseItemInfor> {
    public override BaseItemInfor GetCurrentInfor() {
        return this.GetInfor(currentLevel);
    }

    public override BaseItemInfor GetInfor(int level) {
        BaseItemInfor infor = new IceGrenadeInfor();
        infor = GetUpgradeInfor(infor, level);
        return infor;
    }

    protected override void InitKeys() {
        levelKey = ItemLevelSaveKey.ICE_GRE_LEVEL.ToString();
        unlocKey = "ICE_GRE_UNLOCK";
    }
}

public class NormalGrenadeUpgrader : BaseItemUpgrader<BaseItemInfor> {
    public override BaseItemInfor GetCurrentInfor() {
        return GetInfor(currentLevel);
    }

    public override BaseItemInfor GetInfor(int level) {
        BaseItemInfor infor = new NormalGrenadeInfor();
        infor = GetUpgradeInfor(infor, level);
        return infor;
    }
    protected override void InitKeys() {
        levelKey = ItemLevelSaveKey.NOR_GRE_LEVEL.ToString();
        unlocKey = "NOR_GRE_UNLOCK";
    }
}
