/*
 * Works out the stats at a given level for the player's health, shield, bonus attributes and
 * vision items. Each GetInfor creates the concrete info class, passes it through the base class's
 * GetUpgradeInfor, and then overwrites or scales the per-level values. The casts inside each
 * GetUpgradeInfor depend on GetInfor having created the matching class. Each upgrader also sets
 * its levelKey and unlocKey in InitKeys.
 */
using UnityEngine;

public class HealthUpgrader : BaseAttributeUpgrader<BaseAttributeInfor> {
    public float baseHealth;
    public float healthIncreasingPercent;
    
    public override BaseAttributeInfor GetInfor(int level) {
        // This must be a HealthInfor, because GetUpgradeInfor casts to HealthInfor and any other
        // BaseAttributeInfor would throw InvalidCastException.
        BaseAttributeInfor infor = new HealthInfor();
        infor = GetUpgradeInfor(infor, level);

        return infor;
    }

    protected override BaseAttributeInfor GetUpgradeInfor(BaseAttributeInfor t, int level) {
        // The base pass fills the shared fields first, and then health is reset to baseHealth so
        // earlier values never carry over.
        t = base.GetUpgradeInfor(t, level);
        ((HealthInfor) t).health = baseHealth;
        // Growth compounds once per level, so health = baseHealth × (1 +
        // healthIncreasingPercent)^level. For example, 100 at 0.1 and level 2 gives 100 → 110 →
        // 121. A level of 0 or below skips the loop and leaves baseHealth.
        for (int i = 1; i <= level; i++) {
            ((HealthInfor) t).health *= (1f + healthIncreasingPercent);
        }
        return t;
    }

    protected override void InitKeys() {
        levelKey = "HEALTH_LEVEL";
        unlocKey = "HEALTH_UNLOCK";
    }
}
public class ShieldUpgrader : BaseAttributeUpgrader<BaseAttributeInfor> {
    public float baseShield;
    public float shieldIncreasingPercent;
    
    public override BaseAttributeInfor GetInfor(int level) {
        // This must be a ShieldInfor, because GetUpgradeInfor casts to that class.
        BaseAttributeInfor infor = new ShieldInfor();
        infor = GetUpgradeInfor(infor, level);

        return infor;
    }

    protected override BaseAttributeInfor GetUpgradeInfor(BaseAttributeInfor t, int level) {
        t = base.GetUpgradeInfor(t, level);
        ((ShieldInfor) t).shield = baseShield;
        // Shield compounds the same way: base 50 at 0.2 and level 3 gives 50 × 1.728 = 86.4.
        // Levels of 0 or below keep baseShield.
        for (int i = 1; i <= level; i++) {
            ((ShieldInfor) t).shield *= (1f + shieldIncreasingPercent);
        }
        return t;
    }

    protected override void InitKeys() {
        levelKey = "SHIELD_LEVEL";
        unlocKey = "SHIELD_UNLOCK";
    }
}

public class BaseBonusAttributeUpgrader : BaseUpgrader<BaseBonusAttributeInfor> {
    [Header("Base bonus Attributes")]
    public BaseBonusAttributeInfor baseBonusAttributes;
    [Header("Upgrading Constants")]
    public float increasingHealthPercent;
    public float increasingShieldPercent;
    public float increasingReduceReloadPercent;
    [Header("Display Sprites")]
    public DisplaySprites[] displaySpritesList;
    public BONUS_ATTRIBUTE_TYPE type;

    public override BaseBonusAttributeInfor GetInfor(int level) {
        BaseBonusAttributeInfor infor = new BaseBonusAttributeInfor();
        infor = GetUpgradeInfor(infor, level);
        return infor;
    }

    protected override BaseBonusAttributeInfor GetUpgradeInfor(BaseBonusAttributeInfor t, int level) {
        // The base result is discarded, and everything below writes into t directly, so t is the
        // object returned.
        base.GetUpgradeInfor(t, level);
        t.type = type;
        t.isUnlock = isUnlock;
        t.maxLevel = maxLevel;
        t.title = title;
        t.level = level;
        t.costToUnlock = costToUnlock;
        // Cost grows linearly with level and is truncated to int. For example, base 100 gold at
        // level 2 with multiplier 1.5 gives 100 × 3 × 1.5 = 450. Level -1 gives 0.
        t.Cost.gold = (int) (baseCost.gold * (level + 1) * multiplierCostForGold);
        t.Cost.ruby = (int) (baseCost.ruby * (level + 1) * multiplierCostForRuby);
        t.uniqueType = baseBonusAttributes.uniqueType;
        t.bonusHealth = baseBonusAttributes.bonusHealth;
        t.bonusShield = baseBonusAttributes.bonusShield;
        t.decreasingReloadingPercent = baseBonusAttributes.decreasingReloadingPercent;
        // All three values compound per level with their own rates. For example,
        // increasingHealthPercent 0.1 at level 3 multiplies bonusHealth by 1.331. Level 0 keeps
        // the base values from baseBonusAttributes.
        for (int i = 1; i <= level; i++) {
            t.bonusShield *= (1f + increasingShieldPercent);
            t.bonusHealth *= (1f + increasingHealthPercent);
            t.decreasingReloadingPercent *= (1f + increasingReduceReloadPercent);
        }
        // Only the first sprite set is used. With an empty array, displaySprites is left
        // untouched, and GetPowerUpInforList relies on that field to pick entries.
        if(displaySpritesList.Length > 0) {
            t.displaySprites = displaySpritesList[0];
        }
        return t;
    }
    protected override void InitKeys() {
        // The keys are built from the enum name, so each type gets its own pair, and two upgraders
        // with the same type share keys.
        levelKey = this.type + "_ATTRIBUTE_LEVEL";
        unlocKey = this.type + "_ATTRIBUTE_UNLOCK";
    }
}

public class BaseItemVisionUpgrader : BaseUpgrader<BaseItemVisionInformation> { 

    public BONUS_ATTRIBUTE_TYPE type;
    
    [Header("Display Sprites")]
    public DisplaySprites[] displaySpritesList;
    [Header("Default Attributes")]

    [Header("Max energy")]
    public float baseEnergyMax = 1f;
    public float increasingMaxEnergyRate = 0.1f;

    [Header("Decay energy")]
    public float baseEnergyDecay = 0.5f;
    public float decreaseEnergyDecayPercent = 0.02f;

    [Header("Recover energy")]
    public float baseEnergyRecover = 0.25f;
    public float increaseEnergyRecoverPercent = 0.02f;

    protected override void InitKeys() {
        // The type name is prefixed to fixed suffixes, so each vision type has separate keys.
        levelKey = this.type + "VISION_LEVEL_KEY";
        unlocKey = this.type + "VISON_UNLOCK_KEY";
    }

    protected override BaseItemVisionInformation GetUpgradeInfor(BaseItemVisionInformation t, int level) {
        BaseItemVisionInformation information = base.GetUpgradeInfor(t, level);
  
        information.type = this.type;
        information.energyMax = GetUpgradeValueByRate(baseEnergyMax, increasingMaxEnergyRate, level);
        // The configured percent is negated, so decay is given a negative rate while max energy
        // and recovery get positive ones from the same helper.
        information.energyDecay = GetUpgradeValueByRate(baseEnergyDecay, (decreaseEnergyDecayPercent * -1), level);
        information.energyRecover = GetUpgradeValueByRate(baseEnergyRecover, increaseEnergyRecoverPercent, level);
        if (displaySpritesList.Length > 0) {
            information.displaySprites = displaySpritesList[0];
        }
        return information;
    }

    public override BaseItemVisionInformation GetInfor(int level) {
        // Every vision upgrader creates an ItemFlashLightInformation, whatever its type.
        BaseItemVisionInformation itemFlashLightInformation = new ItemFlashLightInformation();
        return this.GetUpgradeInfor(itemFlashLightInformation, level);
    }
}
