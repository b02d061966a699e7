using UnityEngine;

/// <summary>
/// Sprites an equipment shows from the given level on: in the equip slots, locked, and in the shop.
/// </summary>
[System.Serializable]
public class DisplaySprites {
    public int level;
    public Sprite equipSprite;
    public Sprite equipSpriteLocked;
    public Sprite shopSprite;
}
