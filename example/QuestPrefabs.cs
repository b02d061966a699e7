// The quests and the infinity gauntlet: the main menu's quest button with its badge of finished quests, the quest
// menu with its list, item template and reward popup; the main menu's gauntlet button, the gauntlet menu with its
// stones, the quests' information menu and the popups; in a level the gauntlet use button and the quest notification.
// The two managers (GameQuestManager, InfinityGauntletManager) are made by their Instance when first asked for.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class QuestPrefabs
{
    public static void Add(MainMenu mainMenu, MenuManager menus, Transform prefabs)
    {
        Button button = Make.Button("ButtonQuest", mainMenu.transform, mainMenu.OnQuestButtonClick);
        mainMenu.questNotification = Make.Ui<Image>("QuestNotification", button.transform).gameObject;
        Make.Text("Count", mainMenu.questNotification.transform, "");
        menus.menuPrefabs.Add(Menu(prefabs));

        Button status = Make.Button("ButtonGauntletStatus", mainMenu.transform);
        status.onClick.AddListener(status.gameObject.AddComponent<ButtonGauntletStatus>().OnClick);
        menus.menuPrefabs.Add(GauntletMenu(prefabs));
        menus.menuPrefabs.Add(GauntletInformation(prefabs));
        menus.dialogPrefabs.Add(QuestInformation(prefabs));
        PopupInfinityModeIntroduce introduce = Make.Ui<PopupInfinityModeIntroduce>("PopupInfinityModeIntroduce", prefabs);
        introduce.buttonClose = Make.Button("ButtonCloseIntroduce", introduce.transform);
        menus.dialogPrefabs.Add(introduce);
    }

    // The quest menu: top bar, the list made from the item template, the empty text and the reward popup.
    static QuestMenu Menu(Transform prefabs)
    {
        QuestMenu menu = Make.Ui<QuestMenu>("QuestMenu", prefabs);
        menu.topBarMenu = MainMenuScene.TopBar(menu.transform);
        menu.textEmpty = Make.Text("TextEmpty", menu.transform, "NO QUEST").gameObject;
        QuestRewardPopup popup = Make.Ui<QuestRewardPopup>("RewardPopup", menu.transform);
        popup.gameObject.SetActive(false);
        popup.goldReward = Make.Ui<RectTransform>("Gold", popup.transform).gameObject;
        popup.txtGold = Make.Text("Text", popup.goldReward.transform, "");
        popup.rubyReward = Make.Ui<RectTransform>("Ruby", popup.transform).gameObject;
        popup.txtRuby = Make.Text("Text", popup.rubyReward.transform, "");
        popup.buttonClose = Make.Button("ButtonClose", popup.transform);
        menu.rewardPopup = popup;
        Make.Field(menu, "_list", Make.Ui<AddComponent.List>("List", menu.transform));

        ListQuestItem item = Make.Ui<ListQuestItem>("QuestItem", menu.transform);
        item.gameObject.SetActive(false);
        Make.Field(item, "_title", Make.Text("Title", item.transform, ""));
        Button claim = Make.Button("ButtonClaim", item.transform);
        Make.Text("Text", claim.transform, "CLAIM");
        Make.Field(item, "_claim", claim);
        Make.Field(item, "_completed", Make.Text("Completed", item.transform, ""));
        Make.Field(item, "_progress", Make.Ui<Slider>("Progress", item.transform));
        item.textNumber = Make.Text("Number", item.transform, "");
        item.rewardPanel = Make.Ui<RectTransform>("Rewards", item.transform).gameObject;
        item.goldReward = Make.Ui<RectTransform>("Gold", item.rewardPanel.transform).gameObject;
        Make.Text("Text", item.goldReward.transform, "");
        item.rubyReward = Make.Ui<RectTransform>("Ruby", item.rewardPanel.transform).gameObject;
        Make.Text("Text", item.rubyReward.transform, "");
        item.icon = Make.Ui<Image>("Icon", item.transform);
        Make.Field(menu, "_listItem", item);
        return menu;
    }

    // The gauntlet menu: top bar, the count of stones found, a stone per quest (in the order of its type) that opens
    // the quest's popup, and the information button.
    static InfinityGauntletMenu GauntletMenu(Transform prefabs)
    {
        InfinityGauntletMenu menu = Make.Ui<InfinityGauntletMenu>("InfinityGauntletMenu", prefabs);
        menu.topBarMenu = MainMenuScene.TopBar(menu.transform);
        menu.textTotalStones = Make.Text("TotalStones", menu.transform, "");
        menu.buttonInformation = Make.Button("ButtonInformation", menu.transform);
        menu.stones = new Image[InfinityGauntletManager.TOTAL_STONES];
        for (int i = 0; i < menu.stones.Length; i++)
        {
            Button stone = Make.Button("ButtonStone" + (InfinityQuestType)i, menu.transform);
            stone.gameObject.AddComponent<ButtonShowInfinityQuestInformation>().questType = (InfinityQuestType)i;
            Make.Text("Text", stone.transform, "");
            menu.stones[i] = stone.image;
        }
        return menu;
    }

    // The quests' information menu: top bar, the list made from the item template, the count of stones, the buttons
    // to the introduction and the effect of a full gauntlet. The gauntlet menu stays active beneath it, so that its
    // stones hear a stone bought here.
    static PopupInformationGauntletMode GauntletInformation(Transform prefabs)
    {
        PopupInformationGauntletMode menu = Make.Ui<PopupInformationGauntletMode>("PopupInformationGauntletMode", prefabs);
        menu.DisableMenusUnderneath = false;
        menu.topBarMenu = MainMenuScene.TopBar(menu.transform);
        menu.panelInformation = Make.Ui<RectTransform>("Informations", menu.transform);
        menu.textTotalStones = Make.Text("TotalStones", menu.transform, "");
        menu.buttonInfor = Make.Button("ButtonIntroduce", menu.transform);
        menu.gauntlet = Make.Button("ButtonGauntlet", menu.transform);
        menu.effectGaunletCompleted = Make.Ui<RectTransform>("EffectCompleted", menu.transform).gameObject;
        menu.tweenAnimation = menu.effectGaunletCompleted.AddComponent<DOTweenAnimation>();

        ItemGuantletQuestInformation item = Make.Ui<ItemGuantletQuestInformation>("QuestInformation", menu.transform);
        item.gameObject.SetActive(false);
        item.textIndex = Make.Text("Index", item.transform, "");
        item.textInformation = Make.Text("Information", item.transform, "");
        item.icon = Make.Ui<Image>("Icon", item.transform);
        item.buttonGoQuest = Make.Button("ButtonItemGoQuest", item.transform);
        item.completedMark = Make.Ui<Image>("CompletedMark", item.transform).gameObject;
        menu.informationPrefab = item.gameObject;
        return menu;
    }

    // A stone's popup: its icon, the quest's information and the button that goes to the quest.
    static PopupInfinityQuestInformation QuestInformation(Transform prefabs)
    {
        PopupInfinityQuestInformation popup = Make.Ui<PopupInfinityQuestInformation>("PopupInfinityQuestInformation", prefabs);
        popup.icon = Make.Ui<Image>("Icon", popup.transform);
        popup.textInformation = Make.Text("Information", popup.transform, "");
        popup.buttonGoQuest = Make.Button("ButtonGoQuest", popup.transform);
        popup.buttonClose = Make.Button("ButtonCloseQuestInformation", popup.transform);
        return popup;
    }

    // In a level: the gauntlet button with its uses left, and the notification of a quest reaching its target.
    public static void GamePlay(Transform menu)
    {
        Button gauntlet = Make.Button("ButtonUseGauntlet", menu);
        gauntlet.gameObject.SetActive(false);
        gauntlet.gameObject.AddComponent<ButtonUseGauntlet>().textTimeUseLefts = Make.Text("Text", gauntlet.transform, "");
        gauntlet.gameObject.SetActive(true);

        QuestNotificationAnimationController notification = Make.Ui<QuestNotificationAnimationController>("QuestNotification", menu);
        notification.imageRoundCircle = Make.Ui<Image>("Circle", notification.transform);
        notification.animatorIcon = Make.Ui<Image>("Icon", notification.transform).gameObject.AddComponent<Animator>();
        notification.animatorLighting = Make.Ui<Image>("Lighting", notification.transform).gameObject.AddComponent<Animator>();
        notification.textDescriptionGroup = Make.Ui<CanvasGroup>("Description", notification.transform);
        notification.textDescription = Make.Text("Text", notification.textDescriptionGroup.transform, "");
    }
}
