// The MainMenu scene: the main menu under the menu manager, the handler of what the last scene passed on, the door.
using UnityEngine;

public static class MainMenuScene
{
    public static void Build()
    {
        Make.Add<OneTracker>("OneTracker");
        MenuManager menus = Make.Canvas<MenuManager>("Menus");

        MainMenu mainMenu = Make.Ui<MainMenu>("MainMenu", menus.transform);
        mainMenu.topBarMenu = TopBar(mainMenu.transform);
        FirstTimePurchasePanel firstTimePurchase = Make.Ui<FirstTimePurchasePanel>("FirstTimePurchasePanel", mainMenu.transform);
        firstTimePurchase.btnPurchase = Make.Button("ButtonPurchase", firstTimePurchase.transform);
        firstTimePurchase.source = "main_menu";
        Make.Field(mainMenu, "firstTimePurchasePanel", firstTimePurchase);

        Make.Add<MainMenuIntentHandler>("IntentHandler");
        LoadingScene.Door("closed");
    }

    // A menu's top bar: settings or back on the left, the gold and ruby balances.
    public static TopBarMenu TopBar(Transform menu)
    {
        TopBarMenu bar = Make.Ui<TopBarMenu>("TopBar", menu);
        bar.buttonLeft = Make.Button("ButtonLeft", bar.transform);
        bar.buttonGold = Make.Button("ButtonGold", bar.transform);
        Make.Text("Gold", bar.buttonGold.transform, "");
        bar.buttonRuby = Make.Button("ButtonRuby", bar.transform);
        Make.Text("Ruby", bar.buttonRuby.transform, "");
        return bar;
    }
}
