/*
 * Shows the Infinity Gauntlet mode popup. Awake builds one row per quest from
 * InfinityGauntletManager and writes the collected-stones counter once. Each Show opens the menu
 * and runs Init, which wires the top bar buttons and plays the completion effect only when every
 * stone is collected. Init also opens the mode introduction automatically the first time, using a
 * PlayerPrefs flag.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
public class PopupInformationGauntletMode : Menu<PopupInformationGauntletMode>
{
    public TopBarMenu topBarMenu;
    public Transform panelInformation;
    public TextMeshProUGUI textTotalStones;
    public GameObject informationPrefab;
    public Button buttonInfor;
    public Button gauntlet;

    [Header("Effect Completed")] public GameObject effectGaunletCompleted;
    public DOTweenAnimation tweenAnimation;

    protected override void Awake()
    {
        base.Awake();

        CreateInformations();

        // Written only in Awake, so the count is not refreshed when the popup is shown again
        // later.
        textTotalStones.text = string.Format("{0}/{1}", SingletonBehaviour<InfinityGauntletManager>.Instance.GetTotalStones(), InfinityGauntletManager.TOTAL_STONES);

        buttonInfor.onClick.AddListener(PopupInfinityModeIntroduce.Show);
        gauntlet.onClick.AddListener(PopupInfinityModeIntroduce.Show);
    }

    public static void Show()
    {
        Open();
        // Init runs on every Show, while the row building and counter in Awake run only once.
        Instance.Init();
    }

    private void Init()
    {
        topBarMenu.BtnLeftAction = OnBackPressed;
        topBarMenu.BtnRubyAction = OnRubyButtonClick;
        topBarMenu.BtnGoldAction = OnGoldButtonClick;

        // The effect is paused and hidden first so that it replays only when the stone count
        // reaches TOTAL_STONES.
        tweenAnimation.DOPause();
        effectGaunletCompleted.SetActive(false);
        if (SingletonBehaviour<InfinityGauntletManager>.Instance.GetTotalStones() >= InfinityGauntletManager.TOTAL_STONES)
        {
            effectGaunletCompleted.SetActive(true);
            tweenAnimation.DOPlay();
        }
        
        
        // The flag is set before the intro opens, so the introduction appears on the first Show
        // only.
        if (PlayerPrefs.GetInt("infinity_dialog_show_info", 0) != 0)
            return;

        PlayerPrefs.SetInt("infinity_dialog_show_info", 1);

        PopupInfinityModeIntroduce.Show();
    }

    private void CreateInformations()
    {
        var infors = SingletonBehaviour<InfinityGauntletManager>.Instance.GetGauntletQuestInfors();

        int index = 1;
        foreach (var infor in infors)
        {
            var obj = Instantiate(informationPrefab);
            obj.transform.SetParent(panelInformation);
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<ItemGuantletQuestInformation>().Init(infor, infor.OnClickButtonGoQuest);
            obj.SetActive(true);
            // BuyOnShop rows are moved to position 1. With quests A, B and C, where C is
            // BuyOnShop, and an empty panel, the order becomes A, C, B.
            if (infor.questType == InfinityQuestType.BuyOnShop)
            {
                obj.transform.SetSiblingIndex(1);
            }

            index += 1;
        }
        // Numbering is done after all moves, in hierarchy order, and skips children that are not
        // quest rows; A, C, B get 1, 2, 3.
        index = 1;
        foreach (Transform child in panelInformation)
        {
            if(child.GetComponent<ItemGuantletQuestInformation>()){
                    child.GetComponent<ItemGuantletQuestInformation>().SetIndex(index);
                    index += 1;
            }
        }
    }

    private void OnRubyButtonClick()
    {
        // The string passed to BankMenu tells it which top bar button opened it.
        BankMenu.Show("infinity_menu_topbar_ruby");
    }

    private void OnGoldButtonClick()
    {
        BankMenu.Show("infinity_menu_topbar_gold");
    }

    public override void OnBackPressed()
    {
        Close();
    }
    public static void Hide()
    {
        // Has the same effect as the back button.
        Close();
    }
}
