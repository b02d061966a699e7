/*
 * Switches a UI tab between an active and an inactive look, and on click deactivates every object
 * sharing this tab's tag before activating itself. The active tab's panel is moved to last sibling
 * so it draws above the other tab panels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipTab : MonoBehaviour {

    Image tabBackground;
    TextMeshProUGUI title;
    [SerializeField]
    RectTransform tabPanel;
    [SerializeField]
    Sprite backgroundActive;
    [SerializeField]
    Sprite backgroundDeActive;
    [SerializeField]
    Image indicator;
    [SerializeField]
    Sprite iconActive;
    [SerializeField]
    Sprite iconDeActive;

	/// <summary>
	/// Caches the components the two state methods use, so ActiveTab and DeActiveTab must not be
	/// called before Start has run.
	/// </summary>
	void Start () {
        tabBackground = GetComponent<Image>();
        title = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void ActiveTab()
    {
        tabBackground.sprite = backgroundActive;
        title.color = Color.white;
        if (tabPanel != null)
            tabPanel.SetAsLastSibling();
        if (indicator != null && iconActive != null)
        {
            indicator.sprite = iconActive;
        }
    }

    public void DeActiveTab()
    {
        tabBackground.sprite = backgroundDeActive;
        Color color = Color.black;
        // The parsed hex color replaces the black assigned just above.
        ColorUtility.TryParseHtmlString("#4D8BB3FF", out color);
        title.color = color;
        if (indicator != null && iconDeActive != null)
        {
            indicator.sprite = iconDeActive;
        }
    }

    public void OnTabClick()
    {
        // The tag search includes this tab, and every object it returns is expected to carry an
        // EquipTab.
        var tabs = GameObject.FindGameObjectsWithTag(this.gameObject.tag);
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].GetComponent<EquipTab>().DeActiveTab();
        }
        ActiveTab();
    }

}
