/*
 * Builds equipment from inspector forms on Start and stores it in PlayerEquipmentContainer. Each
 * form list's IsActive values are copied into a flag array, objects are built through
 * PlayerEquipmentsManager, and only flagged entries are kept. Weapons, bonus attributes and energy
 * items are built by direct calls. Grenades and attributes are built with SendMessage to a Build
 * method named from the form's WeaponName, which hands its result back through a message-reference
 * object. OnInitWeaponsSuccess fires after every container array is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A base inspector row: IsActive selects the entry and Level is passed to the builder.
/// </summary>
[System.Serializable]
public class TestingForm
{
    public bool IsActive;
    public int Level;
}

[System.Serializable]
public class GrenadeTestingForm : TestingForm
{
    /// <summary>
    /// Appended to "Build" to name the SendMessage receiver. For example, FireGrenade reaches
    /// BuildFireGrenade.
    /// </summary>
    public string WeaponName;
    public ITEM_TYPE type;
}

[System.Serializable]
public class WeaponTestingForm : TestingForm
{
    public WEAPON_TYPE type;
}

[System.Serializable]
public class BonusAttributeTestingForm : TestingForm
{
    public BONUS_ATTRIBUTE_TYPE type;
}

[System.Serializable]
public class AttributeTestingForm : TestingForm
{
    public ATTRIBUTE_TYPE type;
    /// <summary>
    /// Must be a Build-method suffix, such as Health for BuildHealth or Shield for BuildShield.
    /// </summary>
    public string WeaponName = "WeaponName";
}

[System.Serializable]
public class EnergyTestingForm : TestingForm
{
    /// <summary>
    /// Passed to PlayerEquipmentsManager.BuildVision as the vision type.
    /// </summary>
    public BONUS_ATTRIBUTE_TYPE type;
}

/// <summary>
/// A mutable carrier, needed because SendMessage cannot return a value. The receiving Build method
/// writes weaponResult and the caller reads it back afterwards.
/// </summary>
public class WeaponTestingMessageReference
{
    public WEAPON_TYPE type;
    public int level;
    public GameObject weaponResult;
}

/// <summary>
/// Carries results that are not GameObjects. result is typed object and each caller casts it.
/// </summary>
public class AttributeTestingMessageReference
{
    public int level;
    public object result;
}

public class BonusAttributeTestingMessageReference : AttributeTestingMessageReference
{
    public BONUS_ATTRIBUTE_TYPE type;
}

public class ItemVisionTestingMessageReference : AttributeTestingMessageReference
{
    public BONUS_ATTRIBUTE_TYPE type;
}

public class EquipWeaponTest : MonoBehaviour
{
    [Header("Weapons")] public WeaponTestingForm[] weaponTestingForms;
    [Header("Items")] public GrenadeTestingForm[] itemTestingForms;
    [Header("Attributes")] public AttributeTestingForm[] attributeTestingForms;
    [Header("Bonus Attributes")] public BonusAttributeTestingForm[] bonusAttributeTestingForms;
    [Header("Energy Items")] public EnergyTestingForm[] itemVisionTestingForms;

    private PlayerEquipmentsManager playerEquipmentsManager;
    private GameObject[] weaponList;
    private BaseAttributeInfor[] attributeList;
    private BaseBonusAttributeInfor[] bonusAttributeList;
    private BaseItemVisionInformation[] itemVisionList;
    /// <summary>
    /// These parallel the form arrays: index i holds form i's IsActive, so selections line up by
    /// index with the built lists.
    /// </summary>
    private bool[] weaponEquip;
    private bool[] itemEquip;
    private bool[] attributeEquip;
    private bool[] bonusAttributeEquip;
    private bool[] itemVisionEquip;

    /// <summary>
    /// Collect only the flagged entries before they are copied into the container arrays.
    /// </summary>
    private List<GameObject> selectedWeaponList = new List<GameObject>();
    private List<GameObject> selectedItemList = new List<GameObject>();
    private List<BaseAttributeInfor> selectedAttributeList = new List<BaseAttributeInfor>();
    private List<BaseBonusAttributeInfor> selectedBonusAttributeList = new List<BaseBonusAttributeInfor>();
    private List<BaseItemVisionInformation> selectedItemVisionList = new List<BaseItemVisionInformation>();

    /// <summary>
    /// Raised at the end of Start, after every container array has been assigned.
    /// </summary>
    public System.Action OnInitWeaponsSuccess;

    // Start is called before the first frame update
    private void Start()
    {
        weaponEquip = new bool[weaponTestingForms.Length];
        for (int i = 0; i < weaponEquip.Length; i++)
        {
            weaponEquip[i] = weaponTestingForms[i].IsActive;
        }

        itemEquip = new bool[itemTestingForms.Length];
        for (int i = 0; i < itemEquip.Length; i++)
        {
            itemEquip[i] = itemTestingForms[i].IsActive;
        }

        attributeEquip = new bool[attributeTestingForms.Length];
        for (int i = 0; i < attributeEquip.Length; i++)
        {
            attributeEquip[i] = attributeTestingForms[i].IsActive;
        }

        bonusAttributeEquip = new bool[bonusAttributeTestingForms.Length];
        for (int i = 0; i < bonusAttributeEquip.Length; i++)
        {
            bonusAttributeEquip[i] = bonusAttributeTestingForms[i].IsActive;
        }

        itemVisionEquip = new bool[itemVisionTestingForms.Length];
        for (int i = 0; i < itemVisionEquip.Length; i++)
        {
            itemVisionEquip[i] = itemVisionTestingForms[i].IsActive;
        }

        // Found by scene search. Every Build method below calls this manager directly.
        playerEquipmentsManager = FindObjectOfType<PlayerEquipmentsManager>();
        if (playerEquipmentsManager != null)
        {
            // One weapon is built for every form, active or not, and each is hidden.
            weaponList = GetTestingWeaponList();
            for (int i = 0; i < weaponList.Length; i++)
            {
                weaponList[i].gameObject.SetActive(false);
            }
        }

        // Index i matches weaponList, so forms [on, off, on] add weapons 0 and 2.
        for (int i = 0; i < weaponEquip.Length; i++)
        {
            if (weaponEquip[i])
            {
                selectedWeaponList.Add(weaponList[i]);
            }
        }

        PlayerEquipmentContainer.Instance.activeGuns = selectedWeaponList.ToArray();
        for (int i = 0; i < PlayerEquipmentContainer.Instance.activeGuns.Length; i++)
        {
            // Ammo is recalculated per equipped gun after assignment, so each gun must carry a
            // BaseWeapon.
            PlayerEquipmentContainer.Instance.activeGuns[i].GetComponent<BaseWeapon>().ReCalculateCurrentAmmo();
        }

        // Items are filtered inside GetTestingItemList instead of by itemEquip.
        PlayerEquipmentContainer.Instance.activeItems = GetTestingItemList();
        // Every attribute form is built, then filtered by attributeEquip.
        attributeList = GetTestingAttributeList();
        for (int i = 0; i < attributeEquip.Length; i++)
        {
            if (attributeEquip[i])
                selectedAttributeList.Add(attributeList[i]);
        }

        PlayerEquipmentContainer.Instance.attributeInfors = selectedAttributeList.ToArray();

        bonusAttributeList = GetTestingBonusAttributeList();
        for (int i = 0; i < bonusAttributeEquip.Length; i++)
        {
            if (bonusAttributeEquip[i])
                selectedBonusAttributeList.Add(bonusAttributeList[i]);
        }

        PlayerEquipmentContainer.Instance.bonusAttributeInfors = selectedBonusAttributeList.ToArray();

        itemVisionList = GetTestingItemVisionList();
        for (int i = 0; i < itemVisionEquip.Length; i++)
        {
            if (itemVisionEquip[i])
                selectedItemVisionList.Add(itemVisionList[i]);
        }

        PlayerEquipmentContainer.Instance.baseItemVisionInfors = selectedItemVisionList.ToArray();

        // The null-conditional call skips invocation when no listener is attached.
        OnInitWeaponsSuccess?.Invoke();
    }

    private GameObject[] GetTestingWeaponList()
    {
        var weaponList = new GameObject[weaponTestingForms.Length];
        for (int i = 0; i < weaponList.Length; i++)
        {
            var weaponRef = new WeaponTestingMessageReference
            {
                type = weaponTestingForms[i].type, level = weaponTestingForms[i].Level, weaponResult = null
            };
            BuildWeapon(weaponRef);
            weaponList[i] = weaponRef.weaponResult;
        }

        return weaponList;
    }

    private GameObject[] GetTestingItemList()
    {
        var itemList = new List<GameObject>();
        for (int i = 0; i < itemTestingForms.Length; i++)
        {
            // Inactive forms are skipped before building, so the result holds only active items.
            if (itemTestingForms[i].IsActive == false)
                continue;

            var itemRef = new WeaponTestingMessageReference {level = itemTestingForms[i].Level, weaponResult = null};
            // WeaponName "IceGrenade" sends BuildIceGrenade, which fills itemRef.weaponResult. The
            // object is then hidden before being stored.
            SendMessage($"Build{itemTestingForms[i].WeaponName}", itemRef);
            itemRef.weaponResult.SetActive(false);
            itemList.Add(itemRef.weaponResult);
        }

        return itemList.ToArray();
    }

    private BaseAttributeInfor[] GetTestingAttributeList()
    {
        var attributes = new BaseAttributeInfor[attributeTestingForms.Length];
        for (int i = 0; i < attributes.Length; i++)
        {
            var attributeRef = new AttributeTestingMessageReference
            {
                level = attributeTestingForms[i].Level, result = null
            };
            // WeaponName "Health" reaches BuildHealth. The result is cast to BaseAttributeInfor,
            // and the cast throws if the receiver stored another type.
            SendMessage($"Build{attributeTestingForms[i].WeaponName}", attributeRef);
            attributes[i] = (BaseAttributeInfor) attributeRef.result;
        }

        return attributes;
    }

    private BaseBonusAttributeInfor[] GetTestingBonusAttributeList()
    {
        var attributes = new BaseBonusAttributeInfor[bonusAttributeTestingForms.Length];
        for (int i = 0; i < attributes.Length; i++)
        {
            var attributeRef = new BonusAttributeTestingMessageReference()
            {
                type = bonusAttributeTestingForms[i].type, level = bonusAttributeTestingForms[i].Level, result = null
            };
            // Called directly, so the form's enum type, not a name, selects the attribute.
            BuildBonusAttribute(attributeRef);
            attributes[i] = (BaseBonusAttributeInfor) attributeRef.result;
        }

        return attributes;
    }

    private BaseItemVisionInformation[] GetTestingItemVisionList()
    {
        var attributes = new BaseItemVisionInformation[itemVisionTestingForms.Length];
        for (int i = 0; i < attributes.Length; i++)
        {
            var attributeRef = new ItemVisionTestingMessageReference()
            {
                type = itemVisionTestingForms[i].type, level = itemVisionTestingForms[i].Level, result = null
            };
            // Energy forms are built through BuildVision using their bonus attribute type.
            BuildItemVision(attributeRef);
            attributes[i] = (BaseItemVisionInformation) attributeRef.result;
        }

        return attributes;
    }

    /// <summary>
    /// The public Build methods are SendMessage targets. Each passes level, and type where present,
    /// to the manager and stores what it returns on the reference.
    /// </summary>
    public void BuildWeapon(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildWeapon(messageRef.type, messageRef.level);
    }

    public void BuildFireGrenade(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildFireGrenade(messageRef.level);
    }

    public void BuildIceGrenade(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildIceGrenade(messageRef.level);
    }

    public void BuildNormalGrenade(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildNormalGrenade(messageRef.level);
    }

    public void BuildHealth(AttributeTestingMessageReference messageRef)
    {
        messageRef.result = playerEquipmentsManager.BuildHealth(messageRef.level);
    }

    public void BuildShield(AttributeTestingMessageReference messageRef)
    {
        messageRef.result = playerEquipmentsManager.BuildShield(messageRef.level);
    }

    public void BuildBonusAttribute(BonusAttributeTestingMessageReference messageRef)
    {
        messageRef.result = playerEquipmentsManager.BuildBonusAttribute(messageRef.type, messageRef.level);
    }

    public void BuildItemVision(ItemVisionTestingMessageReference messageRef)
    {
        messageRef.result = playerEquipmentsManager.BuildVision(messageRef.type, messageRef.level);
    }
}
