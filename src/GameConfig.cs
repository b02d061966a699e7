using UnityEngine;

/// <summary>
/// Game-wide settings: the levels of each stage and the maximums the shop bars are measured
/// against. It lives across scenes; the first scene's copy holds the values.
/// </summary>
public class GameConfig : SingletonBehaviour<GameConfig>
{
    [Header("Stages")]
    // Levels in each stage; stage 1 is index 0.
    public int[] levelOfStages = new int[] { 10, 10, 10, 10, 10 };

    [Header("Player")]
    public float defaultHealth = 100f;

    [Header("Weapons")]
    public float maxWeaponDamage = 1000f;
    public int maxWeaponBackpackAmmo = 100;
    public float minWeaponFireRate = 0.05f;

    [Header("Items")]
    public float maxItemDamage = 1000f;
    public float maxItemDuration = 10f;
    public float minItemCoolDownDelay = 1f;

    [Header("Power ups")]
    public float maxPowerUpHealth = 500f;
    public float maxPowerUpShield = 500f;
    public float maxPowerUpReloadRate = 0.5f;
}
