/*
 * Finds the scene's upgraders, maps each weapon, grenade, attribute, bonus attribute and vision
 * type to a build method in static dictionaries, and builds game objects or info objects on
 * request. WeaponInit runs in Awake when isTesting is set and in Start otherwise, and every Get
 * and Build method needs it to have run. A negative level means the upgrader's current level, and
 * any other value is passed on as given. Loading the scene with build index 0 destroys this
 * object's children.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class PlayerEquipmentsManager : MonoBehaviour {
    public delegate GameObject BuildDelegate(int level);
    public delegate object BuildObjectDelegate (int level);
    /// <summary>
    /// A single delegate type serves both bonus attribute and vision builders, so callers cast the
    /// object result to the class they expect.
    /// </summary>
    public delegate object BuildBonusAttributeDelegate(BONUS_ATTRIBUTE_TYPE type, int level);
    public delegate GameObject BuildWeaponDelegate(WEAPON_TYPE type, int level);
    private List<WeaponCreator> weaponCreatorList;
    private List<ItemCreator> itemCreatorList;
    private BaseWeaponUpgrader<BaseWeaponInfor>[] weaponUpgraders;
    private FireGrenadeUpgrader fireGrenadeUpgrader;
    private IceGrenadeUpgrader iceGrenadeUpgrader;
    private NormalGrenadeUpgrader normalGrenadeUpgrader;
    private HealthUpgrader healthUpgrader;
    private ShieldUpgrader shieldUpgrader;
    private BaseBonusAttributeUpgrader[] bonusAttributeUpgraders;
    private BaseItemVisionUpgrader[] itemVisionUpgraders;
    public GameObject iceGrenadePrefab;
    public GameObject normalGrenadePrefab;
    public GameObject fireGrenadePrefab;
    /// <summary>
    /// These maps are static and shared by all instances, and each WeaponInit replaces them, so the
    /// bound methods belong to the last instance that initialized.
    /// </summary>
    private static Dictionary<WEAPON_TYPE, BuildWeaponDelegate> weaponCreator;
    private static Dictionary<ITEM_TYPE, BuildDelegate> itemCreator;
    private static Dictionary<ATTRIBUTE_TYPE, BuildObjectDelegate> attributeCreator;
    private static Dictionary<BONUS_ATTRIBUTE_TYPE, BuildBonusAttributeDelegate> bonusAttributeCreator;
    private static Dictionary<BONUS_ATTRIBUTE_TYPE, BuildBonusAttributeDelegate> itemVisionCreator;
    public bool isTesting;

    void Awake() {
        // With isTesting set, lookups are ready from Awake; otherwise they stay null until Start,
        // and an earlier Build call would throw NullReferenceException.
        if (isTesting) {
            WeaponInit();
        }

        // This runs on every scene load but acts only on build index 0, destroying each child of
        // this transform.
        SceneManager.sceneLoaded += (scene, mode) => {
            if (scene.buildIndex == 0) {
                ClearWeapons();
            }
        };
    }

    void Start() {
        if (!isTesting) {
            WeaponInit();
        }
    }
    private void WeaponInit() {
        weaponUpgraders = FindObjectsOfType<BaseWeaponUpgrader<BaseWeaponInfor>>();
        fireGrenadeUpgrader = FindObjectOfType<FireGrenadeUpgrader>();
        iceGrenadeUpgrader = FindObjectOfType<IceGrenadeUpgrader>();
        normalGrenadeUpgrader = FindObjectOfType<NormalGrenadeUpgrader>();
        healthUpgrader = FindObjectOfType<HealthUpgrader>();
        shieldUpgrader = FindObjectOfType<ShieldUpgrader>();
        bonusAttributeUpgraders = FindObjectsOfType<BaseBonusAttributeUpgrader>();
        itemVisionUpgraders = FindObjectsOfType<BaseItemVisionUpgrader>();
        // Add throws ArgumentException if two weapon upgraders report the same type.
        weaponCreatorList = new List<WeaponCreator>(weaponUpgraders.Length);
        weaponCreator = new Dictionary<WEAPON_TYPE, BuildWeaponDelegate>();
        foreach (BaseWeaponUpgrader<BaseWeaponInfor> upgrader in weaponUpgraders) {
            weaponCreatorList.Add(new WeaponCreator(upgrader.weaponPrefab, upgrader));
            // Every weapon type maps to the same BuildWeapon, which finds the upgrader again by
            // type.
            weaponCreator.Add(upgrader.type, this.BuildWeapon);
        }

        // The order here (normal, fire, ice) is the order GetItemInforList returns. All three
        // grenade upgraders must exist, because GetItemUpgrader reads each one's type.
        itemCreatorList = new List<ItemCreator>(3);
        itemCreatorList.Add(new ItemCreator(normalGrenadePrefab, normalGrenadeUpgrader));
        itemCreatorList.Add(new ItemCreator(fireGrenadePrefab, fireGrenadeUpgrader));
        itemCreatorList.Add(new ItemCreator(iceGrenadePrefab, iceGrenadeUpgrader));
        itemCreator = new Dictionary<ITEM_TYPE, BuildDelegate>(3);
        itemCreator.Add(ITEM_TYPE.NORMAL_GRENADE, this.BuildNormalGrenade);
        itemCreator.Add(ITEM_TYPE.FIRE_GRENADE, this.BuildFireGrenade);
        itemCreator.Add(ITEM_TYPE.ICE_GRENADE, this.BuildIceGrenade);

        attributeCreator = new Dictionary<ATTRIBUTE_TYPE, BuildObjectDelegate>(2);
        attributeCreator.Add(ATTRIBUTE_TYPE.HEALTH, this.BuildHealth);
        attributeCreator.Add(ATTRIBUTE_TYPE.SHIELD, this.BuildShield);

        bonusAttributeCreator = new Dictionary<BONUS_ATTRIBUTE_TYPE, BuildBonusAttributeDelegate>();
        foreach (BaseBonusAttributeUpgrader upgrader in bonusAttributeUpgraders) {
            bonusAttributeCreator.Add(upgrader.type, this.BuildBonusAttribute);
        }
        // The map is rebuilt by inserting entries in ascending key order, and
        // GetBonusAttributeList walks this map to build its list.
        bonusAttributeCreator = bonusAttributeCreator.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);

        itemVisionCreator = new Dictionary<BONUS_ATTRIBUTE_TYPE, BuildBonusAttributeDelegate>();
        foreach (BaseItemVisionUpgrader upgrader in itemVisionUpgraders) {
            // Vision upgraders use the same enum as bonus attributes but a separate map, so the
            // same type can appear in both. The same duplicate-type ArgumentException applies.
            itemVisionCreator.Add(upgrader.type, this.BuildVision);
        }
    }

    void ClearWeapons() {
        // Unity's Destroy takes effect at the end of the frame, so the children stay in place
        // while this loop runs.
        foreach (Transform weapon in transform) {
            Destroy(weapon.gameObject);
        }
    }

    //Get Upgrader by Type
    public BaseWeaponUpgrader<BaseWeaponInfor> GetWeaponUpgrader(WEAPON_TYPE type) {
        // The first upgrader whose type matches wins, and null is returned when none matches.
        foreach (WeaponCreator weaponCreator in weaponCreatorList) {
            if (weaponCreator.weaponUpgrader.type == type) {
                return weaponCreator.weaponUpgrader;
            }
        }
        return null;
    }
    public BaseItemUpgrader<BaseItemInfor> GetItemUpgrader(ITEM_TYPE type) {
        foreach (ItemCreator itemCreator in itemCreatorList) {
            if (itemCreator.itemUpgrader.type == type) {
                return itemCreator.itemUpgrader;
            }
        }
        return null;
    }
    //Get Infor List
    public List<BaseWeaponInfor> GetWeaponInforList() {
        List<BaseWeaponInfor> inforList = new List<BaseWeaponInfor>();
        foreach (WeaponCreator weaponCreator in weaponCreatorList) {
            inforList.Add(weaponCreator.GetWeaponInfor());
        }
        // The list is sorted ascending by the enum's integer value.
        inforList.Sort((i1, i2) => (int) i1.type - (int) i2.type);
        return inforList;
    }
    public List<BaseItemInfor> GetItemInforList() {
        List<BaseItemInfor> inforList = new List<BaseItemInfor>();
        foreach (ItemCreator itemCreator in itemCreatorList) {
            inforList.Add(itemCreator.GetItemInfor());
        }
        return inforList;
    }
    public List<BaseBonusAttributeInfor> GetBonusAttributeList() {
        List<BaseBonusAttributeInfor> inforList = new List<BaseBonusAttributeInfor>();
        foreach (KeyValuePair<BONUS_ATTRIBUTE_TYPE, BuildBonusAttributeDelegate> bonusAttribute in bonusAttributeCreator) {
            BuildBonusAttributeDelegate method = null;
            bonusAttributeCreator.TryGetValue(bonusAttribute.Key, out method);
            if (method == null)
                continue;
            // Passing -1 makes the builder use the upgrader's current level.
            BaseBonusAttributeInfor infor = (BaseBonusAttributeInfor) method(bonusAttribute.Key, -1);
            inforList.Add(infor);
        }
        foreach (KeyValuePair<BONUS_ATTRIBUTE_TYPE, BuildBonusAttributeDelegate> itemVisionAtt in itemVisionCreator) {
            BuildBonusAttributeDelegate method = null;
            itemVisionCreator.TryGetValue(itemVisionAtt.Key, out method);
            if (method == null)
                continue;
            // The list mixes bonus infos with vision infos, and this cast succeeds only if the
            // vision info object is a BaseBonusAttributeInfor.
            BaseBonusAttributeInfor infor = (BaseBonusAttributeInfor)method(itemVisionAtt.Key, -1);
            inforList.Add(infor);
        }
        return inforList;
    }
    public List<BaseBonusAttributeInfor> GetPowerUpInforList() {
        // Entries are kept only when non-null with a non-null displaySprites, which is set only
        // for upgraders that have at least one sprite set.
        return GetBonusAttributeList().FindAll(infor => infor != null && infor.displaySprites != null);
    }

    #region Build Methods
    /*Weapon*/
    public GameObject[] BuildWeapons(List<WEAPON_TYPE> weaponList) {
        // Slot i matches weaponList[i]. A type with no builder, or a build that returns null,
        // leaves that slot null, and an empty list gives an empty array.
        GameObject[] weapons = new GameObject[weaponList.Count];
        for (int i = 0; i < weaponList.Count; i++) {
            BuildWeaponDelegate method = null;
            weaponCreator.TryGetValue(weaponList[i], out method);
            if (method == null)
                continue;
            GameObject weapon = method(weaponList[i], -1);
            if (weapon == null)
                continue;
            // Weapons come back inactive, unlike grenades from BuildItems.
            weapon.SetActive(false);
            weapons[i] = weapon;
        }
        return weapons;
    }
    public GameObject[] BuildItems(List<ITEM_TYPE> itemList) {
        GameObject[] items = new GameObject[itemList.Count];
        for (int i = 0; i < itemList.Count; i++) {
            BuildDelegate method = null;
            itemCreator.TryGetValue(itemList[i], out method);
            if (method != null) {
                // Unknown types leave a null slot, and a missing prefab also yields null from the
                // builder.
                items[i] = method(-1);
            }
        }
        return items;
    }
    public GameObject BuildItem(ITEM_TYPE itemType) {
        BuildDelegate method = null;
        itemCreator.TryGetValue(itemType, out method);
        return method == null? null : method(-1);
    }
    public BaseAttributeInfor[] BuildAttributes(List<ATTRIBUTE_TYPE> attributeList) {
        BaseAttributeInfor[] attributes = new BaseAttributeInfor[attributeList.Count];
        for (int i = 0; i < attributeList.Count; i++) {
            BuildObjectDelegate method = null;
            attributeCreator.TryGetValue(attributeList[i], out method);
            if (method != null) {
                // The cast works because BuildHealth and BuildShield return BaseAttributeInfor
                // boxed as object.
                attributes[i] = (BaseAttributeInfor) method(-1);
            }
        }
        return attributes;
    }
    public BaseBonusAttributeInfor[] BuildBonusAttributes(List<BONUS_ATTRIBUTE_TYPE> bonusAttributeList) {
        BaseBonusAttributeInfor[] infors = new BaseBonusAttributeInfor[bonusAttributeList.Count];
        for (int i = 0; i < bonusAttributeList.Count; i++) {
            BuildBonusAttributeDelegate method = null;
            bonusAttributeCreator.TryGetValue(bonusAttributeList[i], out method);
            if (method != null) {
                infors[i] = (BaseBonusAttributeInfor) method(bonusAttributeList[i], -1);
            }
        }
        return infors;
    }
    public BaseItemVisionInformation[] BuildItemVisions(List<BONUS_ATTRIBUTE_TYPE> itemVisionList) {
        BaseItemVisionInformation[] infors = new BaseItemVisionInformation[itemVisionList.Count];
        for (int i = 0; i < itemVisionList.Count; i++) {
            BuildBonusAttributeDelegate method = null;
            itemVisionCreator.TryGetValue(itemVisionList[i], out method);
            if (method != null) {
                // Only types registered from vision upgraders resolve here, and others stay null.
                infors[i] = (BaseItemVisionInformation)method(itemVisionList[i], -1);
            }
        }
        return infors;
    }

    /*Weapon*/
    public GameObject BuildWeapon(WEAPON_TYPE type, int level = -1) {
        // The level is passed through unchanged, so the upgrader decides what -1 means.
        foreach (BaseWeaponUpgrader<BaseWeaponInfor> upgrader in weaponUpgraders) {
            if (upgrader.type == type) {
                return upgrader.BuildWeaponObject(level);
            }
        }
        return null;
    }
    /*Grenade*/
    public GameObject BuildFireGrenade(int level = -1) {
        // This returns before instantiating anything, so a missing prefab spawns no object.
        if (this.fireGrenadePrefab == null)
            return null;
        GameObject fireGrenadeObject = SpawnerManager.Instance.Instantiate(fireGrenadePrefab);
        GrenadeMolotov fireGrenade = fireGrenadeObject.GetComponent<GrenadeMolotov>();

        FireGrenadeInfor infor = null;
        // For example, level -1 uses the stored current level, while level 2 asks GetInfor(2)
        // directly.
        if (level < 0) {
            // The cast relies on FireGrenadeUpgrader creating a FireGrenadeInfor.
            infor = (FireGrenadeInfor)fireGrenadeUpgrader.GetCurrentInfor();
        }
        else {
            infor = (FireGrenadeInfor)fireGrenadeUpgrader.GetInfor(level);
        }

        fireGrenade.title = infor.title;
        fireGrenade.damage = infor.damage;
        // Info duration and fireRate become the grenade's affectDuration and affectRate. For the
        // fire grenade, fireRate is the fixed baseFireRate.
        fireGrenade.affectDuration = infor.duration;
        fireGrenade.affectRate = infor.fireRate;
        fireGrenade.radius = infor.radius;
        fireGrenade.delay = infor.delay;
        fireGrenade.displaySprites = infor.displaySprites;

        // The new object is parented under the PlayerEquipmentContainer singleton, not under this
        // object.
        fireGrenadeObject.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return fireGrenadeObject;
    }
    public GameObject BuildIceGrenade(int level = -1) {
        if (this.iceGrenadePrefab == null)
            return null;
        GameObject iceGrenadeObject = SpawnerManager.Instance.Instantiate(iceGrenadePrefab);
        GrenadeFreeze iceGrenade = iceGrenadeObject.GetComponent<GrenadeFreeze>();
        
        IceGrenadeInfor infor = null;
        if (level < 0) {
            infor = (IceGrenadeInfor)iceGrenadeUpgrader.GetCurrentInfor();
        }
        else {
            // The cast relies on IceGrenadeUpgrader creating an IceGrenadeInfor.
            infor = (IceGrenadeInfor)iceGrenadeUpgrader.GetInfor(level);
        }

        iceGrenade.title = infor.title;
        iceGrenade.damage = infor.damage;
        iceGrenade.affectDuration = infor.duration;
        iceGrenade.affectRate = infor.fireRate;
        iceGrenade.radius = infor.radius;
        iceGrenade.delay = infor.delay;
        iceGrenade.displaySprites = infor.displaySprites;

        iceGrenadeObject.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return iceGrenadeObject;
    }
    public GameObject BuildNormalGrenade(int level = -1) {
        if (this.normalGrenadePrefab == null)
            return null;
        GameObject normalGrenadeObject = SpawnerManager.Instance.Instantiate(normalGrenadePrefab);
        GrenadeNormal normalGrenade = normalGrenadeObject.GetComponent<GrenadeNormal>();
        
        NormalGrenadeInfor infor = null;
        if (level < 0) {
            infor = (NormalGrenadeInfor)normalGrenadeUpgrader.GetCurrentInfor();
        }
        else {
            // The cast relies on NormalGrenadeUpgrader creating a NormalGrenadeInfor.
            infor = (NormalGrenadeInfor)normalGrenadeUpgrader.GetInfor(level);
        }

        normalGrenade.title = infor.title;
        normalGrenade.damage = infor.damage;
        normalGrenade.affectDuration = infor.duration;
        normalGrenade.affectRate = infor.fireRate;
        normalGrenade.radius = infor.radius;
        normalGrenade.delay = infor.delay;
        normalGrenade.displaySprites = infor.displaySprites;

        normalGrenadeObject.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return normalGrenadeObject;
    }

    /*Attribute*/
    public BaseAttributeInfor BuildHealth(int level = -1) {
        BaseAttributeInfor infor = null;
        // There is no null check, so the scene must contain a HealthUpgrader or this throws.
        if (level < 0) {
            infor = healthUpgrader.GetCurrentInfor();
        }
        else {
            infor = healthUpgrader.GetInfor(level);
        }

        return infor;
    }
    public BaseAttributeInfor BuildShield(int level = -1) {
        BaseAttributeInfor infor = null;
        // There is no null check, so the scene must contain a ShieldUpgrader or this throws.
        if (level < 0) {
            infor = shieldUpgrader.GetCurrentInfor();
        }
        else {
            infor = shieldUpgrader.GetInfor(level);
        }

        return infor;
    }
    /*Bonus Attribute*/
    public BaseBonusAttributeInfor BuildBonusAttribute(BONUS_ATTRIBUTE_TYPE type, int level = -1) {
        BaseBonusAttributeInfor infor = null;
        BaseBonusAttributeUpgrader upgrader = null;
        // The first upgrader with a matching type is used.
        foreach (BaseBonusAttributeUpgrader upg in bonusAttributeUpgraders) {
            if (upg.type == type) {
                upgrader = upg;
                break;
            }
        }
        // A type with no upgrader gives null, and BuildBonusAttributes stores that in its slot.
        if (upgrader == null) {
            return null;
        }
        if (level < 0) {
            infor = upgrader.GetCurrentInfor();
        }
        else {
            infor = upgrader.GetInfor(level);
        }
        return infor;
    }
    /*Item Vision*/
    public BaseItemVisionInformation BuildVision(BONUS_ATTRIBUTE_TYPE type, int level = -1) {
        BaseItemVisionInformation infor = null;
        BaseItemVisionUpgrader upgrader = null;
        foreach (BaseItemVisionUpgrader upg in itemVisionUpgraders) {
            if (upg.type == type) {
                upgrader = upg;
                break;
            }
        }
        // A type with no vision upgrader gives null rather than throwing.
        if (upgrader == null) {
            return null;
        }
        if (level < 0) {
            infor = upgrader.GetCurrentInfor();
        }
        else {
            infor = upgrader.GetInfor(level);
        }
        return infor;
    }
    #endregion
}
