/*
 * Computes an item's stats for a given level from base values and per-level percentage rates set
 * in the inspector, on top of the shared upgrader. Cost grows linearly with level, health, damage,
 * duration and radius compound upward, and delay compounds downward. The last computed result is
 * cached in lastInfor, so requesting levels in ascending order reuses the previous level's stats
 * in one step. Any other order recomputes from the base values by repeating the growth once per
 * level. The display sprite is picked from the configured list by level.
 */
#region Using Declarations
using UnityEngine;
#endregion

/// <summary>
/// BaseItemUpgrader
/// </summary>
public abstract class BaseItemUpgrader<T> : BaseUpgrader<T> where T : BaseItemInfor {

    /// <summary>
    /// Entries are matched to levels by their own level field, and the last entry serves every
    /// level at or past the list length.
    /// </summary>
    [Header("Display Sprites")]
    public DisplaySprites[] displaySpritesList;
    [Header("health")]
    public float baseHealth = 100;
    public float healthIncreasingPercent = 0.02f;
    [Header("delay")]
    public float baseDelay = 2;
    public float delayDecreasingPercent = 0.05f;
    [Header("duration")]
    public float baseDuration = 2;
    public float durationIncreasingPercent = 0.05f;
    [Header("radius")]
    public float baseRadius = 5;
    public float radiusIncreasingPercent = 0.02f;
    [Header("Damage")]
    public float damPercentPlus = 0.01f;
    public float baseDamage = 100f;
    public ITEM_TYPE type;

    /// <summary>
    /// Result of the most recent computation, kept by reference; GetUpgradeInfor reads it only when
    /// its level is exactly one below the requested one.
    /// </summary>
    protected BaseItemInfor lastInfor;



    /// <summary>
    /// Fills t in place and returns it; type, unlock state and max level are copied before the
    /// level check, so they are set even when a negative level logs an error and returns default.
    /// </summary>
    protected override T GetUpgradeInfor(T t, int level) {
        t.type = type;
        t.isUnlock = isUnlock;
        t.maxLevel = maxLevel;
        if (level < 0) {
            Debug.LogError("level must be greater or equal zero!");
            return default(T);
        } else if (level == 0) {
            t.title = this.title;
            t.level = level;
            // Cost scales with level + 1 and is truncated to int: base gold 100 with multiplier
            // 1.5 gives 150 at level 0 and 450 at level 2.
            t.Cost.gold = (int)(baseCost.gold * (level + 1) * multiplierCostForGold);
            t.Cost.ruby = (int)(baseCost.ruby * (level + 1) * multiplierCostForRuby);
            t.costToUnlock = costToUnlock;
            t.health = this.baseHealth;
            t.damage = this.baseDamage;
            t.delay = this.baseDelay;
            t.duration = this.baseDuration;
            t.radius = this.baseRadius;
            if (this.displaySpritesList.Length > 0) {
                t.displaySprites = this.displaySpritesList [0];
            }
            this.lastInfor = t;
            return t;
        } else {
            t.title = this.title;
            t.level = level;
            t.Cost.gold = (int)(baseCost.gold * (level + 1) * multiplierCostForGold);
            t.Cost.ruby = (int)(baseCost.ruby * (level + 1) * multiplierCostForRuby);
            t.costToUnlock = costToUnlock;
            // Fast path for ascending calls: each stat is one growth step from the cached previous
            // level, so level 3 right after level 2 needs one multiplication per stat.
            if (this.lastInfor != null && this.lastInfor.level == level - 1) {
                t.health = this.lastInfor.health * (1 + healthIncreasingPercent);
                t.damage = this.lastInfor.damage * (1 + damPercentPlus);
                t.delay = this.lastInfor.delay * (1 - delayDecreasingPercent);
                t.duration = this.lastInfor.duration * (1+ durationIncreasingPercent);
                t.radius = this.lastInfor.radius * (1 + radiusIncreasingPercent);
                if (this.displaySpritesList.Length > 0) {
                    // Levels past the list use its last entry: with three entries, level 5 gets
                    // index 2.
                    if (level >= this.displaySpritesList.Length) {
                        t.displaySprites = this.displaySpritesList[this.displaySpritesList.Length - 1];
                    } else {
                        // Otherwise the entry whose level field equals the requested level is
                        // used, falling back to the first entry when none matches.
                        int index = -1;
                        for (int i = 0; i < this.displaySpritesList.Length; i++) {
                            if (this.displaySpritesList [i].level == level) {
                                index = i;
                                break;
                            }
                        }
                        if (index == -1) {
                            t.displaySprites = this.displaySpritesList [0];
                        } else {
                            t.displaySprites = this.displaySpritesList [index];
                        }
                    }
                }
                this.lastInfor = t;
                return t;
            } else {
                // Slow path: start from the base values and compound once per level, so base
                // health 100 at 0.02 becomes 100 × 1.02 × 1.02 = 104.04 at level 2, and base delay
                // 2 at 0.05 shrinks to 1.805.
                t.health = this.baseHealth;
                t.damage = this.baseDamage;
                t.delay = this.baseDelay;
                t.duration = this.baseDuration;
                t.radius = this.baseRadius;
                for (int i = 1; i <= level; i++) {
                    t.health *= (1 + healthIncreasingPercent);
                    t.damage *= (1f + this.damPercentPlus);
                    t.delay *= (1f - this.delayDecreasingPercent);
                    t.duration *= (1f + this.durationIncreasingPercent);
                    t.radius *= (1f + this.radiusIncreasingPercent);
                    this.lastInfor = t;
                }
                if (this.displaySpritesList.Length > 0) {
                    if (level >= this.displaySpritesList.Length) {
                        t.displaySprites = this.displaySpritesList[this.displaySpritesList.Length - 1];
                    } else {
                        int index = -1;
                        for (int i = 0; i < this.displaySpritesList.Length; i++) {
                            if (this.displaySpritesList [i].level == level) {
                                index = i;
                                break;
                            }
                        }
                        if (index == -1) {
                            t.displaySprites = this.displaySpritesList [0];
                        } else {
                            t.displaySprites = this.displaySpritesList [index];
                        }
                    }
                }
                // Caching here lets a following request for level + 1 take the fast path.
                this.lastInfor = t;
                return t;
            }
        }
    }
}
