/*
 * Shows the detail panel for one power-up and raises an upgrade request for it. Show stores the
 * position and item, picks the icon, sets the button's label and visibility, and turns bonus
 * health, shield and reload reduction into bar fills and text. The upgrade listener added once in
 * Awake reports whatever Show last stored. UpgradeTime fires an animator trigger, and the
 * SetPowerTitle methods relabel the three stat rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class PowerUpShopDetail : MonoBehaviour
{

    [SerializeField]
    private TextMeshProUGUI weaponTitle;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Image weaponLevel;
    [SerializeField]
    private Button btnUpgrade;

    [SerializeField]
    private TextMeshProUGUI PowerTitle1;
    [SerializeField]
    private TextMeshProUGUI PowerTitle2;
    [SerializeField]
    private TextMeshProUGUI PowerTitle3;
    [SerializeField]
    private Image OldPowerLevel1;
    [SerializeField]
    private TextMeshProUGUI DeltaPowerLevel1;
    [SerializeField]
    private Image OldPowerLevel2;
    [SerializeField]
    private TextMeshProUGUI DeltaPowerLevel2;
    [SerializeField]
    private Image OldPowerLevel3;
    [SerializeField]
    private TextMeshProUGUI DeltaPowerLevel3;

    [SerializeField]
    private Animator itemDetailAnimator;

    private int position = 0;
    private BaseBonusAttributeInfor itemInfor;
    public OnUpgradeButtonHandler onUpgradeButtonHandler;
    public delegate void OnUpgradeButtonHandler(int position, BaseBonusAttributeInfor itemInfor);

    void Awake()
    {
        if (btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(true);
            // The lambda reads position and itemInfor at click time, so a click before any Show
            // passes 0 and null.
            btnUpgrade.onClick.AddListener(() =>
            {
                if (onUpgradeButtonHandler != null)
                {
                    onUpgradeButtonHandler(position, itemInfor);
                }
            });
        }

        // These labels are set once here, and later SetPowerTitle calls overwrite them.
        SetPowerTitle1("HE");
        SetPowerTitle2("SH");
        SetPowerTitle3("RR");
    }

    public void Show(int position, BaseBonusAttributeInfor itemInfor)
    {

        this.position = position;
        this.itemInfor = itemInfor;

        // Icon choice is equipSprite first, else shopSprite. If the item is locked, the locked
        // sprite set below replaces either one.
        if (iconImage != null && itemInfor.displaySprites.equipSprite != null)
        {
            iconImage.sprite = itemInfor.displaySprites.equipSprite;
        }
        else if (iconImage != null && itemInfor.displaySprites.shopSprite != null)
        {
            iconImage.sprite = itemInfor.displaySprites.shopSprite;
        }

        if (weaponTitle != null && itemInfor.title != null)
        {
            weaponTitle.text = itemInfor.title;
        }

        // The button is reset to enabled and labelled Unlock on every Show, so state from a
        // previously shown item does not carry over.
        if (btnUpgrade != null)
        {
            btnUpgrade.interactable = true;
            btnUpgrade.gameObject.SetActive(true);
            btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Unlock";
        }

        if (iconImage != null && !itemInfor.isUnlock && itemInfor.displaySprites.equipSpriteLocked != null)
        {
            iconImage.sprite = itemInfor.displaySprites.equipSpriteLocked;
        }

        // An unlocked power-up gets a disabled button with the Equiped label.
        if(itemInfor.isUnlock && btnUpgrade != null) {
            btnUpgrade.interactable = false;
            btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Equiped";
        }

        // Health and shield fill as fractions of the config maxima, so a bonus health of 50 with a
        // max of 200 gives 0.25.
        OldPowerLevel1.fillAmount = itemInfor.bonusHealth / GameConfig.Instance.maxPowerUpHealth;
        OldPowerLevel2.fillAmount = itemInfor.bonusShield / GameConfig.Instance.maxPowerUpShield;

        if (itemInfor.decreasingReloadingPercent > 0)
        {
            // The third bar is the config rate divided by the item's value, so 0.5 over 2 gives
            // 0.25. Zero or less shows an empty bar instead of dividing.
            OldPowerLevel3.fillAmount = GameConfig.Instance.maxPowerUpReloadRate / itemInfor.decreasingReloadingPercent;
        }
        else
        {
            OldPowerLevel3.fillAmount = 0;
        }

        DeltaPowerLevel1.text = "+" + itemInfor.bonusHealth.ToString("N0");
        DeltaPowerLevel2.text = "+" + itemInfor.bonusShield.ToString("N0");
        // The text is the item's value minus the config rate, with an s appended, so 2 minus 0.5
        // gives 1.50s. Zero or less shows +0.
        DeltaPowerLevel3.text = itemInfor.decreasingReloadingPercent > 0 ? (itemInfor.decreasingReloadingPercent - GameConfig.Instance.maxPowerUpReloadRate).ToString("N2") + "s" : "+0";

        if (weaponLevel != null)
        {
            // Level maps to 0–1 across the level range, so level 2 of 5 gives 1/4 = 0.25. Level 1
            // is raised to 0.1.
            weaponLevel.fillAmount = (float)(itemInfor.level - 1) / (itemInfor.maxLevel - 1);
            if (itemInfor.level == 1)
            {
                weaponLevel.fillAmount = 0.1f;
            }
        }

        // At or past max level, the button is hidden outright rather than disabled.
        if (itemInfor.level >= itemInfor.maxLevel && btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(false);
        }
    }

    public void UpgradeTime()
    {
        if (itemDetailAnimator != null)
        {
            itemDetailAnimator.SetTrigger("upgradeTime");
        }
    }

    /// <summary>
    /// Returns this so the setters can be chained. A value that TextUtil.Empty treats as empty
    /// leaves the label unchanged.
    /// </summary>
    public PowerUpShopDetail SetPowerTitle1(string value)
    {
        if (!TextUtil.Empty(value))
        {
            this.PowerTitle1.text = value;
        }
        return this;
    }

    public PowerUpShopDetail SetPowerTitle2(string value)
    {
        if (!TextUtil.Empty(value))
        {
            this.PowerTitle2.text = value;
        }
        return this;
    }

    public PowerUpShopDetail SetPowerTitle3(string value)
    {
        if (!TextUtil.Empty(value))
        {
            this.PowerTitle3.text = value;
        }
        return this;
    }
}
