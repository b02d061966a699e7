/*
 * Plain holder pairing a stone's icon sprite with its display name.
 */
using UnityEngine;

public class InfinityStoneInformation
{
    public Sprite stoneIcon;
    public string stoneName;
}
