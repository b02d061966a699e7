/*
 * Holds one item's stats and display sprites at one level, as filled in by the item upgrader.
 */
using UnityEngine;

#region Using Declarations
#endregion

public class BaseItemInfor : BaseInfor {
    public ITEM_TYPE type;
    public float damage;
    public float health;
    public float delay;
    public float duration;
    public float radius;
    public float fireRate;
    public DisplaySprites displaySprites;
}
