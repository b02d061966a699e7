/*
 * Adds to item info the percent by which the fire grenade slows enemy movement.
 */
using UnityEngine;

public class FireGrenadeInfor : BaseItemInfor {
    public float zombieMovingDecreasingPercent;
}
