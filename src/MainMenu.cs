/*
 * Runs the main menu. Start wires the top bar buttons, logs an open event and finds the map's
 * social panel. Each time the menu becomes visible, it refreshes the top bar and the purchase
 * panel, fires the global visible event, places friends' pictures on the map and updates the quest
 * badge. When the menu becomes invisible, it raises OnMainMenuInvisible, which areas such as
 * AreaBase listen for. The button handlers open other menus, and the two empty classes at the end
 * are the event types.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainMenu : SimpleMenu<MainMenu>
{
    public TopBarMenu topBarMenu;
    public Button btnStage1;

    [SerializeField]
    private FirstTimePurchasePanel firstTimePurchasePanel;
    public GameObject questNotification;

    private MapMenuSocial mapMenuSocial;

    private void Start()
    {
        topBarMenu.BtnLeftAction = OnSettingButtonClick;
        topBarMenu.BtnRubyAction = OnRubyButtonClick;
        topBarMenu.BtnGoldAction = OnGoldButtonClick;
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_MAIN_MENU);

        // This may be null here; ShowFacebookFriends searches again when it needs the panel.
        mapMenuSocial = FindObjectOfType<MapMenuSocial>();
    }

    public override void OnMenuBecameVisible()
    {
        base.OnMenuBecameVisible();

        topBarMenu.Refresh();
        firstTimePurchasePanel.Check();

        //Global event 
        GlobalEventsTrigger.TriggerEventOnMainMenuVisible();
        ShowFacebookFriends();
        UpdateQuestCompleteCountStatus();
    }

    private void UpdateQuestCompleteCountStatus()
    {
        if (questNotification == null)
            return;

        int count = GameQuestManager.Instance.GetCompletedQuestCount();
        TextMeshProUGUI countTxt = questNotification.GetComponentInChildren<TextMeshProUGUI>(true);

        if (countTxt != null)
            countTxt.text = count.ToString();

        // The badge shows only when at least one quest is complete.
        if(count <= 0)
            questNotification.gameObject.SetActive(false);
        else
            questNotification.gameObject.SetActive(true);
    }

    public override void OnMenuBecameInvisible()
    {
        base.OnMenuBecameInvisible();

        EventManager.Instance.TriggerEvent(new OnMainMenuInvisible());

    }

    private void ShowFacebookFriends()
    {
        if (mapMenuSocial == null)
        {
            mapMenuSocial = FindObjectOfType<MapMenuSocial>();
        }

        if (mapMenuSocial == null)
            return;

        if (Finder.Instance == null || Finder.Instance.socialManager == null)
            return;

        // If there is no friend list yet, a fetch starts only when Facebook is initialized and
        // logged in, and the method returns either way. The callback runs the method again only
        // for a non-empty response.
        if (Finder.Instance.socialManager.facebookFriends == null)
        {
            if(Finder.Instance.socialManager.IsFBInitialized() && Finder.Instance.socialManager.IsFBLoggedIn())
            {
                Finder.Instance.socialManager.GetFBFriend((response) =>
                {
                    if (response != null && response.data != null && response.data.Count > 0)
                        ShowFacebookFriends();
                });
            }

            return;
        }

        // The pictures come from googlePlayGame's friend profiles, not from the list fetched
        // above. When there are none, the map is left as it is.
        if (Finder.Instance.googlePlayGame == null || Finder.Instance.googlePlayGame.facebookFriendProfiles == null || Finder.Instance.googlePlayGame.facebookFriendProfiles.Count <= 0)
            return;

        // Groups pictures by the stage index highest_stage - 1. For example, friends at highest
        // stages 3, 3 and 5 give key 2 with two pictures and key 4 with one.
        Dictionary<int, List<string>> TempFacebookFriendPictures = new Dictionary<int, List<string>>();

        foreach (UserProfile item in Finder.Instance.googlePlayGame.facebookFriendProfiles)
        {
            if (item == null)
                continue;
            List<string> pictures = null;
            if (TempFacebookFriendPictures.ContainsKey(item.highest_stage - 1))
                TempFacebookFriendPictures.TryGetValue(item.highest_stage - 1, out pictures);
            if (pictures == null)
                pictures = new List<string>();
            pictures.Add(item.picture);
            TempFacebookFriendPictures[item.highest_stage - 1] = pictures;
        }

        // Clearing first removes the pictures from an earlier showing before the new groups are
        // drawn.
        mapMenuSocial.ResetImages();

        foreach (KeyValuePair<int,List<string>> item in TempFacebookFriendPictures)
        {
            mapMenuSocial.ShowImages(item.Key, item.Value);
        }
    }

    public void OnStageButtonClick(int stage)
    {
        /* Set stage to playerPeferences */
        PlayerPrefsManager.SetSelectedStage(stage);

        /* Open Stage menu */
        StageMenu.Show(stage);
    }
    public void OnShopButtonClick()
    {
        EquipMenu.ShowShop();
    }

    public void OnCinemaButtonClick()
    {
        Cinema.Show();
    }

    public void OnEquipButtonClick()
    {
        EquipMenu.ShowEquip();
    }

    public void OnRubyButtonClick()
    {
        BankMenu.Show("main_menu_topbar_ruby");
    }

    public void OnGoldButtonClick()
    {
        BankMenu.Show("main_menu_topbar_gold");
    }

    public void OnQuestButtonClick()
    {
        QuestMenu.Show();
    }

    public void OnSettingButtonClick()
    {
        SettingMenu.Show();
    }

    public void OnComboModeButtonClick()
    {
        SceneLoader.Load("ComboMode", true);
    }

    public override void OnBackPressed()
    {
        ExitMenu.Show();
    }

    /// <summary>
    /// Get btn stage 1
    /// </summary>
    /// <returns></returns>
    public Button GetBtnStage1()
    {
        return btnStage1;
    }
    public void OpenQuestMenu()
    {
        QuestMenu.Show();
    }
}

public class OnMainMenuVisible : IEventParameterBase
{
}

public class OnMainMenuInvisible : IEventParameterBase
{
}
