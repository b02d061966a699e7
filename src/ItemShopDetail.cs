/*
 * Shows the detail panel for one shop item and raises an upgrade request for it. Show stores the
 * position and item, picks the icon, and sets the button's label and state. It also turns damage,
 * duration and delay into bar fills and text. The upgrade listener, added once in Awake, reports
 * whatever Show last stored. UpgradeTime fires an animator trigger, and the SetPowerTitle methods
 * relabel the three stat rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class ItemShopDetail : MonoBehaviour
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
    private BaseItemInfor itemInfor;
    public OnUpgradeButtonHandler onUpgradeButtonHandler;
    public delegate void OnUpgradeButtonHandler(int position, BaseItemInfor itemInfor);

    void Awake()
    {
        if (btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(true);
            // The lambda reads position and itemInfor when the button is clicked, not when it is
            // registered, so a click before any Show passes 0 and null.
            btnUpgrade.onClick.AddListener(() =>
            {
                if (onUpgradeButtonHandler != null)
                {
                    onUpgradeButtonHandler(position, itemInfor);
                }
            });
        }

        // These labels are set once here, and later SetPowerTitle calls overwrite them.
        SetPowerTitle1("DA");
        SetPowerTitle2("DU");
        SetPowerTitle3("CD");
    }

    public void Show(int position, BaseItemInfor itemInfor)
    {

        this.position = position;
        this.itemInfor = itemInfor;

        // Icon choice is equipSprite first, else shopSprite. If the item is locked, the locked
        // sprite set further down replaces either one.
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

        // The button is reset to enabled with the Unlock label on every Show, so state left by a
        // previously shown item never carries over.
        if (btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(true);
            btnUpgrade.interactable = true;
            btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Unlock";
        }

        if (iconImage != null && !itemInfor.isUnlock && itemInfor.displaySprites.equipSpriteLocked != null)
        {
            iconImage.sprite = itemInfor.displaySprites.equipSpriteLocked;
        }

        if (itemInfor.isUnlock && btnUpgrade != null)
        {
            btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Upgrade";
        }

        if (OldPowerLevel1 != null)
        {
            OldPowerLevel1.fillAmount = itemInfor.damage / GameConfig.Instance.maxItemDamage;
        }
        if (OldPowerLevel2 != null)
        {
            OldPowerLevel2.fillAmount = itemInfor.duration / GameConfig.Instance.maxItemDuration;
        }
        if (OldPowerLevel3 != null)
        {
            if (itemInfor.delay > 0)
            {
                // The cooldown bar is inverted, so a shorter delay fills it more. For example, a
                // minimum of 0.5 and a delay of 2 gives 0.25. A delay of zero or less shows an
                // empty bar instead of dividing by it.
                OldPowerLevel3.fillAmount = GameConfig.Instance.minItemCoolDownDelay / itemInfor.delay;
            }
            else
            {
                OldPowerLevel3.fillAmount = 0;
            }
        }

        DeltaPowerLevel1.text = itemInfor.damage.ToString("N0");

        DeltaPowerLevel2.text = itemInfor.duration.ToString("N2");
        // A delay of zero or less is shown as 0.00 rather than formatted.
        DeltaPowerLevel3.text = itemInfor.delay > 0 ? itemInfor.delay.ToString("N2") : "0.00";

        if (weaponLevel != null)
        {
            // Level maps to 0–1 across the level range, so level 3 of 5 gives 2/4 = 0.5. Level 1
            // is then raised to 0.1 so the bar is not drawn empty.
            weaponLevel.fillAmount = (float)(itemInfor.level - 1) / (itemInfor.maxLevel - 1);
            if (itemInfor.level == 1)
            {
                weaponLevel.fillAmount = 0.1f;
            }
        }

        // At or past max level, the button stays visible but cannot be pressed.
        if (itemInfor.level >= itemInfor.maxLevel && btnUpgrade != null)
        {
            btnUpgrade.interactable = false;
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
    public ItemShopDetail SetPowerTitle1(string value)
    {
        if (!TextUtil.Empty(value))
        {
            this.PowerTitle1.text = value;
        }
        return this;
    }

    public ItemShopDetail SetPowerTitle2(string value)
    {
        if (!TextUtil.Empty(value))
        {
            this.PowerTitle2.text = value;
        }
        return this;
    }

    public ItemShopDetail SetPowerTitle3(string value)
    {
        if (!TextUtil.Empty(value))
        {
            this.PowerTitle3.text = value;
        }
        return this;
    }
}
