// The bank and the first purchase offer: the purchase manager with the store packs and what each pays, the bank
// menu with a buy button per pack under its table, and the offer's dialog with its buy button.
using UnityEngine;
using UnityEngine.UI.Extensions;

public static class BankPrefabs
{
    public const string FirstTimePack = "first_time_pack";

    // The store packs the bank sells, by the name of their button: product id, gold, rubies.
    static readonly (string button, string productId, int gold, int ruby)[] Packs =
    {
        ("ButtonGoldPack1", "gold_pack_1", 5000, 0), ("ButtonGoldPack2", "gold_pack_2", 30000, 0),
        ("ButtonRubyPack1", "ruby_pack_1", 0, 50), ("ButtonRubyPack2", "ruby_pack_2", 0, 300)
    };

    public static void Add(MenuManager menus, Transform prefabs)
    {
        InAppPurchaseManager shop = Make.Add<InAppPurchaseManager>("InAppPurchaseManager");
        shop.firstTimePurchaseProductId = FirstTimePack;
        foreach (var pack in Packs)
            shop.productRewards.Add(new InAppPurchaseManager.ProductReward { productId = pack.productId, reward = new OpCoin { gold = pack.gold, ruby = pack.ruby } });
        menus.menuPrefabs.Add(BankMenuPrefab(prefabs));
        menus.dialogPrefabs.Add(PurchaseDialogPrefab(prefabs));
    }

    // The bank: its top bar, the free ruby button, and the packs' buy buttons in its table.
    static BankMenu BankMenuPrefab(Transform prefabs)
    {
        BankMenu bank = Make.Ui<BankMenu>("BankMenu", prefabs);
        bank.topBarMenu = MainMenuScene.TopBar(bank.transform);
        bank.btnFreeRuby = Make.Button("ButtonFreeRuby", bank.transform);
        bank.tableLayoutGroup = Make.Ui<TableLayoutGroup>("Packs", bank.transform);
        bank.purchaseButtons = new IAPButton[Packs.Length];
        for (int i = 0; i < Packs.Length; i++)
            bank.purchaseButtons[i] = Buy(Packs[i].button, bank.tableLayoutGroup.transform, Packs[i].productId);
        return bank;
    }

    // The first-purchase offer the bank opens until a first purchase.
    static PurchaseDialog PurchaseDialogPrefab(Transform prefabs)
    {
        PurchaseDialog dialog = Make.Ui<PurchaseDialog>("PurchaseDialog", prefabs);
        dialog.btnBuy = Buy("ButtonBuy", dialog.transform, FirstTimePack);
        dialog.btnClose = Make.Button("ButtonClosePurchase", dialog.transform);
        dialog.txtGolds = Make.Text("Golds", dialog.transform, "");
        dialog.txtRuby = Make.Text("Ruby", dialog.transform, "");
        return dialog;
    }

    public static IAPButton Buy(string name, Transform parent, string productId)
    {
        IAPButton button = Make.Button(name, parent).gameObject.AddComponent<IAPButton>();
        button.productId = productId;
        return button;
    }
}
