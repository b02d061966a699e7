/*
 * Serializable combo mode entries: a goal, gold reward, enemy type, level design and weapon
 * loadout, kept in a reorderable array group.
 */
using Malee;
using System;

[Serializable]
public class ComboModeDataGroup : ReorderableArray<ComboModeData> { }

[Serializable]
public class ComboModeData
{
    public int Goal;
    public int TotalGold;
    public EnemyType specificEnemyType;
    public LevelDesign levelDesign;
    public ComboModeWeapons weapons;
}
