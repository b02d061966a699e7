/// <summary>
/// Attribute entry that adds a health amount to BaseAttributeInfor's fields.
/// </summary>
[System.Serializable]
public class HealthInfor : BaseAttributeInfor {
    public float health;
}
