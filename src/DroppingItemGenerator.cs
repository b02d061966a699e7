using UnityEngine;

/// <summary>
/// Generates items (e.g. ammo, health, money, rubies) drops at a position that calculated dynamically in real game logic.
/// Each item corresponse to its type will be instantiated randomly by percent of CHANCE DROPPING set.
/// </summary>
public class DroppingItemGenerator : MonoBehaviour, IOverrideable
{
    // Prefabs of items to be dropped out. Contain many item prefabs in order for randomly selecting.
    public GameObject[] itemPrefabs;

    // Check to use common settings in the DronppingItemManager or not.
    public bool overridenCommonSettings;
    public bool OverrideCommonSettings { get { return overridenCommonSettings; } set { overridenCommonSettings = value; } }

    // Posibility of dropping out item on an enemy.
    public float droppingPosibility = 0.5f;

    // Value of bonus item
    public float itemValue = 1;

    void OnEnable ()
    {
        if (InstanceManager<DroppingItemManager>.Instance != null && InstanceManager<DroppingItemManager>.Instance.useCommonSettings &&!overridenCommonSettings)
        {
            itemPrefabs = InstanceManager<DroppingItemManager> .Instance.itemPrefabs;
            droppingPosibility = InstanceManager<DroppingItemManager>.Instance.droppingPosibility;
        }
    }

    /// <summary>
    /// Generate dropping items with its types in random.
    /// The type will be equal by GRADE randomly.
    /// </summary>
    /// <param name="pos">A World Position generated dynamically from 
    /// converting a point in camera view port.</param>
    public void Generate (Vector3 pos)
    {
        float chance = Random.Range (0, 1f); // 0 - 1f	
        DebugColor.Log (string.Format ("Item: {0}-Random: {1}-Chance:{2}", itemPrefabs [0].GetComponent <DroppingItem> ().droppingItem.ToString(), chance, droppingPosibility), Color.green);

        if (chance <= droppingPosibility) {
            int grade = Random.Range (0, itemPrefabs.Length);
            GameObject item = SpawnerManager.Instance.Instantiate (itemPrefabs [grade]);
            item.GetComponent <DroppingItem> ().SetItemValue (itemValue);
            item.transform.position = pos;
        }

        HandleEventGenerateItems ();
    }

    private void HandleEventGenerateItems ()
    {
        if (itemPrefabs [0].GetComponent<DroppingItem> () is HealthDroppingItem) {
            GlobalEventsTrigger.TriggerEventOnPlayerReceiveHPDrop ();
            return;
        }

        if (itemPrefabs [0].GetComponent<DroppingItem> () is AmmoDroppingItem) {
            GlobalEventsTrigger.TriggerEventOnPlayerReceiveAmmoDrop ();
            return;
        }

        if (itemPrefabs [0].GetComponent<DroppingItem> () is GoldDroppingItem) {
            GlobalEventsTrigger.TriggerEventOnReceiveGoldDrop ();
            return;
        }

        if (itemPrefabs [0].GetComponent<DroppingItem> () is RubyDroppingItem) {
            GlobalEventsTrigger.TriggerEventOnReceiveRubyDrop ();
            return;
        }
    }
}
