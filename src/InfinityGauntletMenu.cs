/*
 * Shows how many stones were found and lights each stone whose quest is done. Show opens the menu
 * and runs Init, which wires the top bar and draws the stones. The menu redraws itself when a
 * stone is bought while it is open.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gauntlet with its six stones; a found stone is lit, and the information button opens the
/// quest list.
/// </summary>
public class InfinityGauntletMenu : Menu<InfinityGauntletMenu>
{
    public TopBarMenu topBarMenu;
    public TextMeshProUGUI textTotalStones;
    public Button buttonInformation;

    [Tooltip("One per stone, in the order of InfinityQuestType")]
    public Image[] stones;
    public Color foundColor = Color.white;
    public Color missingColor = new Color(0.3f, 0.3f, 0.3f, 1f);

    void Start()
    {
        buttonInformation.onClick.AddListener(PopupInformationGauntletMode.Show);
        // Buying a stone in the quest popup redraws the stones while this menu stays open.
        SingletonBehaviour<InfinityGauntletManager>.Instance.OnBuyStone += Refresh;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The manager may already be gone when this menu is destroyed, so the handler is removed
        // only if it still exists.
        if (SingletonBehaviour<InfinityGauntletManager>.Instance)
        {
            SingletonBehaviour<InfinityGauntletManager>.Instance.OnBuyStone -= Refresh;
        }
    }

    public static void Show()
    {
        Open();
        Instance.Init();
    }

    public static void Hide()
    {
        Close();
    }

    private void Init()
    {
        topBarMenu.BtnLeftAction = OnBackPressed;
        topBarMenu.BtnRubyAction = OnRubyButtonClick;
        topBarMenu.BtnGoldAction = OnGoldButtonClick;

        Refresh();
    }

    private void Refresh()
    {
        var manager = SingletonBehaviour<InfinityGauntletManager>.Instance;

        // Five found stones read "5/6".
        textTotalStones.text = string.Format("{0}/{1}", manager.GetTotalStones(), InfinityGauntletManager.TOTAL_STONES);

        for (int i = 0; i < stones.Length; i++)
        {
            // Each stone index is cast to a quest type, so the images must follow the enum's
            // order.
            stones[i].color = manager.IsQuestCompleted((InfinityQuestType)i) ? foundColor : missingColor;
        }
    }

    private void OnRubyButtonClick()
    {
        BankMenu.Show("gauntlet_menu_topbar_ruby");
    }

    private void OnGoldButtonClick()
    {
        BankMenu.Show("gauntlet_menu_topbar_gold");
    }
}
