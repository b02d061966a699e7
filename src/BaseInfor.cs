/// <summary>
/// Holds the fields every upgradeable entry shares: title, level, unlock flag, maximum level,
/// per-level cost and unlock cost.
/// </summary>
[System.Serializable]
public class BaseInfor : IEquipmentInfor {
    public string title;
    public int level; 
    public bool isUnlock; 
    public int maxLevel; 
    private OpCoin cost = new OpCoin();
    public OpCoin costToUnlock = new OpCoin();

    public OpCoin Cost {
        get { return cost; }
        set { cost = value; }
    }
}
