/*
 * Keeps one equipment slot's state and visuals in step. Empty clears the slot to an unoccupied
 * look, and Active fills it with an item's data, sprite and level bar. OnClick wires a handler to
 * the slot icon's button. IsEmpty, Infor and ItemIndex expose what the most recent Empty or Active
 * call stored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class EquipSlot : MonoBehaviour
{

    public SlotType type;
    public bool isLocked;
    private bool isEmpty = true;
    /// <summary>
    /// -1 marks a slot that holds no item, and Empty sets it back to this value.
    /// </summary>
    private int itemIndex = -1;

    public Image icon;
    public Image indicator;
    public Image weaponLevel;
    public TextMeshProUGUI message;

    public Sprite emptySprite;
    public Sprite lockedSprite;

    public Color emptyColor;
    public Color activeColor;
    public Color lockedColor;

    private BaseInfor infor;

    public SlotType GetType()
    {
        return type;
    }

    public bool IsEmpty
    {
        get
        {
            return isEmpty;
        }
    }

    public BaseInfor Infor
    {
        get
        {
            return this.infor;
        }
    }

    public int ItemIndex
    {
        get
        {
            return itemIndex;
        }
    }

    public void Empty()
    {
        this.isEmpty = true;
        this.infor = null;
        this.itemIndex = -1;

        if (icon != null && emptySprite != null)
        {
            icon.sprite = emptySprite;
        }

        if (weaponLevel != null)
        {
            // The level bar's parent is hidden, so whatever surrounds the bar disappears along
            // with it.
            weaponLevel.transform.parent.gameObject.SetActive(false);
        }

        if (message != null)
        {
            message.gameObject.SetActive(true);
            message.text = "EMPTY";
        }

        if (indicator != null)
        {
            indicator.gameObject.SetActive(false);
        }

        GetComponent<Image>().color = emptyColor;
    }

    /// <summary>
    /// pos is stored as ItemIndex, and level goes straight into the bar's fillAmount, so callers
    /// pass a fraction from 0 to 1.
    /// </summary>
    public void Active(int pos, BaseInfor infor, Sprite weapon, float level)
    {
        this.isEmpty = false;
        this.infor = infor;
        this.itemIndex = pos;

        if (icon != null && weapon != null)
        {
            icon.sprite = weapon;
        }

        if (weaponLevel != null)
        {
            weaponLevel.transform.parent.gameObject.SetActive(true);
            weaponLevel.gameObject.SetActive(true);
            weaponLevel.fillAmount = level;
        }

        if( message != null)
        {
            message.gameObject.SetActive(false);
        }

        if (indicator != null)
        {
            indicator.gameObject.SetActive(true);
        }

        GetComponent<Image>().color = activeColor;

        // This runs after the active color is set, so a locked slot ends up tinted with
        // lockedColor instead.
        if(isLocked)
        {
            GetComponent<Image>().color = lockedColor;
        }
    }

    /// <summary>
    /// Each call adds another listener to the icon's Button and does not remove earlier ones.
    /// </summary>
    public void OnClick(UnityAction action)
    {
        if (icon != null)
        {
            icon.GetComponent<Button>().onClick.AddListener(action);
        }
    }
}
