/*
 * Collects the values for an upgrade dialog through chained setters, then opens the dialog with
 * all of them at once. Each setter stores one value and returns the same builder, so calls can be
 * strung together. Show forwards every stored field in a fixed order to UpgradeDialog.Show and
 * returns the dialog instance. Fields that were never set keep their defaults: null strings, zero
 * floats and null callbacks. The three delta strings are the exception and start empty.
 */
using UnityEngine;
using UnityEngine.Events;

public class UpgradeDialogBuilder
{
    string dialogTitle;
    string weaponTitle;

    Sprite weaponIcon;
    /// <summary>
    /// The level is kept as a float and passed to the dialog unchanged.
    /// </summary>
    float weaponLevel;

    string PowerTitle1;
    string PowerTitle2;
    string PowerTitle3;

    float oldPowerLevel1;
    float newPowerLevel1;
    /// <summary>
    /// The delta texts start as empty strings rather than null, unlike the other string fields.
    /// </summary>
    string deltaPowerLevel1 = string.Empty;

    float oldPowerLevel2;
    float newPowerLevel2;
    string deltaPowerLevel2 = string.Empty;

    float oldPowerLevel3;
    float newPowerLevel3;
    string deltaPowerLevel3 = string.Empty;

    string costInGold;
    string costInRuby;

    string positiveButtonText;

    /// <summary>
    /// Both callbacks stay null unless their setters are called, and are passed to the dialog as
    /// they are.
    /// </summary>
    UnityAction OnPositiveButtonClick;
    UnityAction OnNegativeButtonClick;

    /// <summary>
    /// Calling a setter again overwrites the earlier value, so the last call before Show wins.
    /// </summary>
    public UpgradeDialogBuilder SetDialogTitle(string title)
    {
        this.dialogTitle = title;
        return this;
    }

    public UpgradeDialogBuilder SetWeaponTitle(string weaponTitle)
    {
        this.weaponTitle = weaponTitle;
        return this;
    }

    public UpgradeDialogBuilder SetWeaponIcon(Sprite weaponIcon)
    {
        this.weaponIcon = weaponIcon;
        return this;
    }

    public UpgradeDialogBuilder SetWeaponLevel(float value)
    {
        this.weaponLevel = value;
        return this;
    }

    public UpgradeDialogBuilder SetPowerTitle1(string value)
    {
        this.PowerTitle1 = value;
        return this;
    }

    public UpgradeDialogBuilder SetPowerTitle2(string value)
    {
        this.PowerTitle2 = value;
        return this;
    }

    public UpgradeDialogBuilder SetPowerTitle3(string value)
    {
        this.PowerTitle3 = value;
        return this;
    }

    public UpgradeDialogBuilder SetOldPowerLevel1(float value)
    {
        this.oldPowerLevel1 = value;
        return this;
    }

    public UpgradeDialogBuilder SetNewPowerLevel1(float value)
    {
        this.newPowerLevel1 = value;
        return this;
    }

    public UpgradeDialogBuilder SetDeltaPowerLevel1(string value)
    {
        this.deltaPowerLevel1 = value;
        return this;
    }

    public UpgradeDialogBuilder SetOldPowerLevel2(float value)
    {
        this.oldPowerLevel2 = value;
        return this;
    }

    public UpgradeDialogBuilder SetNewPowerLevel2(float value)
    {
        this.newPowerLevel2 = value;
        return this;
    }

    public UpgradeDialogBuilder SetDeltaPowerLevel2(string value)
    {
        this.deltaPowerLevel2 = value;
        return this;
    }

    public UpgradeDialogBuilder SetOldPowerLevel3(float value)
    {
        this.oldPowerLevel3 = value;
        return this;
    }

    public UpgradeDialogBuilder SetNewPowerLevel3(float value)
    {
        this.newPowerLevel3 = value;
        return this;
    }

    public UpgradeDialogBuilder SetDeltaPowerLevel3(string value)
    {
        this.deltaPowerLevel3 = value;
        return this;
    }

    public UpgradeDialogBuilder SetCostInGold(string value)
    {
        this.costInGold = value;
        return this;
    }

    public UpgradeDialogBuilder SetCostInRuby(string value)
    {
        this.costInRuby = value;
        return this;
    }

    public UpgradeDialogBuilder SetPositiveButtonText(string value)
    {
        this.positiveButtonText = value;
        return this;
    }

    public UpgradeDialogBuilder SetOnPositiveButtonClick(UnityAction OnPositiveButtonClick)
    {
        this.OnPositiveButtonClick = OnPositiveButtonClick;
        return this;
    }

    public UpgradeDialogBuilder SetOnNegativeButtonClick(UnityAction OnNegativeButtonClick)
    {
        this.OnNegativeButtonClick = OnNegativeButtonClick;
        return this;
    }

    /// <summary>
    /// Only the old and new power levels are readable back from the builder; titles, costs and
    /// callbacks are not exposed.
    /// </summary>
    public float OldPowerLevel1
    {
        get
        {
            return oldPowerLevel1;
        }
    }

    public float NewPowerLevel1
    {
        get
        {
            return newPowerLevel1;
        }
    }

    public float OldPowerLevel2
    {
        get
        {
            return oldPowerLevel2;
        }
    }

    public float NewPowerLevel2
    {
        get
        {
            return newPowerLevel2;
        }
    }

    public float OldPowerLevel3
    {
        get
        {
            return oldPowerLevel3;
        }
    }

    public float NewPowerLevel3
    {
        get
        {
            return newPowerLevel3;
        }
    }

    /// <summary>
    /// Show does not clear the stored values, so the same builder can open the dialog again with
    /// identical content.
    /// </summary>
    public UpgradeDialog Show()
    {
        UpgradeDialog.Show(dialogTitle, weaponTitle, weaponIcon, weaponLevel, PowerTitle1, PowerTitle2, PowerTitle3, oldPowerLevel1, newPowerLevel1, deltaPowerLevel1,
        oldPowerLevel2, newPowerLevel2, deltaPowerLevel2, oldPowerLevel3, newPowerLevel3, deltaPowerLevel3, costInGold, costInRuby, positiveButtonText, OnPositiveButtonClick, OnNegativeButtonClick);

        // The instance is read after UpgradeDialog.Show returns, so it is whatever that call left
        // in place.
        return Dialog<UpgradeDialog>.Instance;
    }
}
