/*
 * A dialog for one quest: Show opens it and fills in the quest's icon and text. The go button is
 * enabled only while InfinityGauntletManager reports the quest unfinished.
 */
using TMPro;
using UnityEngine.UI;

public class PopupInfinityQuestInformation : Dialog<PopupInfinityQuestInformation>
{
    public Image icon;
    public TextMeshProUGUI textInformation;
    public Button buttonGoQuest;
    public Button buttonClose;

    void Start()
    {
        buttonClose.onClick.AddListener(Hide);
    }

    public static void Show(GauntletQuestInfor questInfor)
    {
        Open();
        Instance.Init(questInfor);
    }

    public static void Hide()
    {
        Close();
    }

    private void Init(GauntletQuestInfor questInfor)
    {
        if (questInfor.icon != null)
        {
            icon.sprite = questInfor.icon;
        }
        textInformation.text = questInfor.information;

        buttonGoQuest.interactable = !SingletonBehaviour<InfinityGauntletManager>.Instance.IsQuestCompleted(questInfor.questType);
        // Clearing first matters because one dialog serves many quests; without it, a click would
        // also run earlier quests' actions.
        buttonGoQuest.onClick.RemoveAllListeners();
        buttonGoQuest.onClick.AddListener(() => questInfor.OnClickButtonGoQuest());
    }
}
