/*
 * Fills a weapon detail panel from a BaseWeaponInfor and forwards equip and upgrade clicks to
 * handler delegates, with the position and info from the last Show. Awake attaches the button
 * listeners once and subscribes to equip-change events, and OnDestroy removes that subscription.
 * Show sets the icon, the button labels and enabled states from the unlock, equip and level data,
 * and fills the stat bars relative to GameConfig limits. Equip-change events later relabel the
 * equip button, but only for the weapon type currently shown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WeaponShopDetail : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI weaponTitle;
    [SerializeField] Image iconImage;

    [SerializeField] Image weaponLevel;

    [SerializeField] Button btnEquip;

    [SerializeField] Button btnUpgrade;

    [SerializeField] TextMeshProUGUI PowerTitle1;
    [SerializeField] TextMeshProUGUI PowerTitle2;
    [SerializeField] TextMeshProUGUI PowerTitle3;

    [SerializeField] Image OldPowerLevel1;
    [SerializeField] TextMeshProUGUI DeltaPowerLevel1;
    [SerializeField] Image OldPowerLevel2;
    [SerializeField] TextMeshProUGUI DeltaPowerLevel2;
    [SerializeField] Image OldPowerLevel3;
    [SerializeField] TextMeshProUGUI DeltaPowerLevel3;

    [SerializeField]
    Animator weaponDetailAnimator;
    [SerializeField]
    WeaponSpecialSkillPanel weaponSpecialSkillPanel;

    /// <summary>
    /// Set by Show and read by the click handlers at click time, so a click before any Show passes
    /// 0 and null.
    /// </summary>
    int position;
    bool isShowEquipButton = true;

    public OnEquipButtonHandler onEquipButtonHandler;
    public OnUpgradeButtonHandler onUpgradeButtonHandler;

    BaseWeaponInfor weaponInfor;

    void Awake()
    {
        if (btnEquip != null)
        {
            // The equip listener is attached only here, so the flag's value at Awake decides
            // whether equip clicks are ever forwarded.
            if (isShowEquipButton == true)
            {
                btnEquip.onClick.AddListener(() =>
                {
                    if (onEquipButtonHandler != null)
                        onEquipButtonHandler(position, weaponInfor);
                });                
            }
        }

        if (btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(true);
            btnUpgrade.onClick.AddListener(() =>
            {
                if (onUpgradeButtonHandler != null)
                    onUpgradeButtonHandler(position, weaponInfor);
            });
        }

        // Default stat labels; the setters ignore empty values, so these stay unless replaced with
        // non-empty text.
        SetPowerTitle1("DA");
        SetPowerTitle2("CS");
        SetPowerTitle3("FR");

        EventManager.Instance.AddListener<OnWeaponEquipChange>(OnWeaponEquipChange);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnWeaponEquipChange>(OnWeaponEquipChange);
    }

    void OnWeaponEquipChange(OnWeaponEquipChange weaponEquipChange)
    {
        // Events for other weapon types, or events arriving before Show has set weaponInfor, are
        // ignored.
        if (weaponInfor == null || weaponEquipChange == null || weaponEquipChange.weaponInfor == null) return;

        if (weaponInfor.type != weaponEquipChange.weaponInfor.type) return;

        // Equipping only relabels the button, while unequipping also re-enables it in case Show
        // had disabled it.
        if (weaponEquipChange.isEquiped == true)
        {
            btnEquip.GetComponentInChildren<TextMeshProUGUI>().text = "Unequip";
        }
        else
        {
            btnEquip.GetComponentInChildren<TextMeshProUGUI>().text = "Equip";
            btnEquip.interactable = true;
        }
    }

    public void Show(int position, BaseWeaponInfor weaponInfor, bool isEquiped = false, bool canUnequip = true)
    {
        this.position = position;
        this.weaponInfor = weaponInfor;

        // Icon priority is the equip sprite, then the shop sprite, and a locked weapon with a
        // locked sprite overrides both.
        if (iconImage != null && weaponInfor.displaySprites.equipSprite != null)
        {
            iconImage.sprite = weaponInfor.displaySprites.equipSprite;
        }
        else if (iconImage != null && weaponInfor.displaySprites.shopSprite != null)
        {
            iconImage.sprite = weaponInfor.displaySprites.shopSprite;
        }

        if (iconImage != null && !weaponInfor.isUnlock && weaponInfor.displaySprites.equipSpriteLocked != null)
        {
            iconImage.sprite = weaponInfor.displaySprites.equipSpriteLocked;
        }
        

        if (weaponTitle != null && weaponInfor.title != null)
        {
            weaponTitle.text = weaponInfor.title;
        }

        // Buttons are first reset to the locked look, then switched below if unlocked, so repeated
        // Show calls for different weapons leave no stale state.
        if (btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(true);
            btnUpgrade.interactable = true;
            btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Unlock";
        }

        if (btnEquip != null)
        {
            btnEquip.gameObject.SetActive(false);
        }

        if (weaponInfor.isUnlock)
        {
            if (btnUpgrade != null)
            {
                btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Upgrade";
            }

            if (btnEquip != null)
            {
                if (isShowEquipButton == true)
                {
                    btnEquip.gameObject.SetActive(true);
                    btnEquip.GetComponentInChildren<TextMeshProUGUI>().text = "Equip";
                    btnEquip.interactable = true;

                    // An equipped weapon shows "Unequip", and canUnequip false disables that
                    // button.
                    if (isEquiped)
                    {
                        btnEquip.GetComponentInChildren<TextMeshProUGUI>().text = "Unequip";
                        btnEquip.interactable = canUnequip;
                    }
                }
            }
        }

        // Damage as a fraction of the configured maximum, so damage 50 against a maximum of 200
        // fills the bar to 0.25.
        if (OldPowerLevel1 != null)
            OldPowerLevel1.fillAmount = weaponInfor.damage / GameConfig.Instance.maxWeaponDamage;

        // Both values are cast to float so the ratio is not cut to zero by integer division; 30
        // against 300 gives 0.1.
        if (OldPowerLevel2 != null)
            OldPowerLevel2.fillAmount = (float)weaponInfor.ammoInClip / (float)(GameConfig.Instance.maxWeaponBackpackAmmo);

        if (OldPowerLevel3 != null)
        {
            // The ratio is inverted, so a smaller fireRate gives a fuller bar; a minimum of 0.1
            // and a rate of 0.2 give 0.5. A rate of zero or below shows an empty bar.
            if (weaponInfor.fireRate > 0)
                OldPowerLevel3.fillAmount = GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate;
            else
                OldPowerLevel3.fillAmount = 0;
        }

        // "N0" prints a whole number with group separators, and fire rate below uses two decimals.
        DeltaPowerLevel1.text = weaponInfor.damage.ToString("N0");
        DeltaPowerLevel2.text = weaponInfor.ammoInClip.ToString("N0");
        DeltaPowerLevel3.text = weaponInfor.fireRate > 0 ? weaponInfor.fireRate.ToString("N2") : "0.00";

        if (weaponLevel != null)
        {
            // Level 3 of 5 gives (3-1)/(5-1) = 0.5. Level 1 is forced to 0.1 so the bar never
            // looks empty, which also overrides the 0/0 result when maxLevel is 1.
            weaponLevel.fillAmount = (float)(weaponInfor.level - 1) / (float)(weaponInfor.maxLevel - 1);
            if (weaponInfor.level == 1)
                weaponLevel.fillAmount = 0.1f;
        }

        // At or above max level the upgrade button stays visible but cannot be clicked.
        if (weaponInfor.level >= weaponInfor.maxLevel && btnUpgrade != null)
        {
            btnUpgrade.interactable = false;
        }

        if (weaponSpecialSkillPanel != null)
        {
            // All skills are cleared first so that icons from a previously shown weapon do not
            // remain.
            weaponSpecialSkillPanel.DeActiveAll();

            if (weaponInfor.isCriticalHitAbility)
            {
                weaponSpecialSkillPanel.CriticalHitEnable(true);
            }

            if (weaponInfor.isMultiEnemiesAbility)
            {
                weaponSpecialSkillPanel.MultiEnemiesEnable(true);
            }

            if (weaponInfor.isRadiusAbility)
            {
                weaponSpecialSkillPanel.RadiusEnable(true);
            }
        }
    }

    public void UpgradeTime()
    {
        if (weaponDetailAnimator != null)
        {
            weaponDetailAnimator.SetTrigger("upgradeTime");
        }
    }

    /// <summary>
    /// The flag is kept for later Show calls, but it does not add the equip click listener if it
    /// was false at Awake.
    /// </summary>
    public void ShowButtonEquip(bool isShow)
    {
        isShowEquipButton = isShow;

        if (btnEquip != null)
        {
            btnEquip.gameObject.SetActive(isShow);
        }
    }

    public Button GetUgradeBtn()
    {
        return btnUpgrade;
    }

    public Button GetEquipBtn()
    {
        return btnEquip;
    }

    public WeaponShopDetail SetPowerTitle1(string value)
    {
        if (!TextUtil.Empty(value))
            PowerTitle1.text = value;
        return this;
    }

    public WeaponShopDetail SetPowerTitle2(string value)
    {
        if (!TextUtil.Empty(value))
            PowerTitle2.text = value;
        return this;
    }

    public WeaponShopDetail SetPowerTitle3(string value)
    {
        if (!TextUtil.Empty(value))
            PowerTitle3.text = value;
        return this;
    }

    public delegate void OnEquipButtonHandler(int position, BaseWeaponInfor weaponInfor);
    public delegate void OnUpgradeButtonHandler(int position, BaseWeaponInfor weaponInfor);
}
