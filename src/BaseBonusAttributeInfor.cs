/// <summary>
/// Power-up information: its kind, its unique slot, its bonus health, shield and reload-decrease
/// percent, and its sprites.
/// </summary>
[System.Serializable]
public class BaseBonusAttributeInfor : BaseInfor {
    public BONUS_ATTRIBUTE_TYPE type;
    public POWER_UP_UNIQUE uniqueType;
    public float bonusHealth;
    public float bonusShield;
    public float decreasingReloadingPercent;
    public DisplaySprites displaySprites;
}
