// The daily bonus on the main menu: its map button, and the menu prefab with the days, the claim button, the reveal
// of the reward, the mini-game, Facebook and leaderboard buttons, the first purchase offer, and the finder's social
// and leaderboard parts its buttons call.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class DailyBonusPrefab
{
    // A week's rewards: gold on most days, rubies on some.
    public static readonly OpCoin[] Rewards =
    {
        new OpCoin { gold = 100 }, new OpCoin { gold = 200 }, new OpCoin { ruby = 5 }, new OpCoin { gold = 300 },
        new OpCoin { gold = 400 }, new OpCoin { ruby = 10 }, new OpCoin { gold = 1000, ruby = 20 }
    };

    // The map's button: it opens the menu, or opens it by itself while a claim waits.
    public static void Button(Transform map)
    {
        DailyBonusPanel panel = Make.Button("ButtonDailyBonus", map).gameObject.AddComponent<DailyBonusPanel>();
        panel.GetComponent<Button>().onClick.AddListener(panel.ShowDialogFromMapMenu);
    }

    public static void Finder()
    {
        Finder finder = Make.Add<Finder>("Finder");
        finder.socialManager = finder.gameObject.AddComponent<SocialManager>();
        Make.Add<GooglePlayGame>("GooglePlayGame");
        finder.googlePlayGame = GooglePlayGame.Instance;
    }

    public static DailyBonusMenu Build(Transform prefabs)
    {
        DailyBonusMenu menu = Make.Ui<DailyBonusMenu>("DailyBonusMenu", prefabs);
        menu.topBarMenu = MainMenuScene.TopBar(menu.transform);
        menu.tableLayoutGroup = Make.Ui<TableLayoutGroup>("Days", menu.transform);
        menu.items = new DailyBonus[Rewards.Length];
        for (int i = 0; i < Rewards.Length; i++)
        {
            menu.items[i] = new DailyBonus { image = new Sprite { name = "Reward" + (i + 1) }, reward = Rewards[i] };
            DailyBonusItem day = Make.Ui<DailyBonusItem>("Day" + (i + 1), menu.tableLayoutGroup.transform);
            day.day = Make.Text("Title", day.transform, "DAY " + (i + 1));
            day.checkedIcon = Make.Ui<Image>("Checked", day.transform);
            day.reward = Make.Text("Reward", day.transform, "");
            day.opCoin = Rewards[i];
        }
        menu.dailyBonusMessage = Make.Text("Message", menu.transform, "");
        menu.dailyBonusTime = Make.Text("Time", menu.transform, "");
        menu.btnDailyBonusClaim = Make.Button("ButtonClaim", menu.transform);
        menu.dailyBonusAnim = Anim(menu.transform);

        menu.ftpPanel = Make.Ui<RectTransform>("FirstTimePurchase", menu.transform).gameObject;
        IAPButton ftp = BankPrefabs.Buy("ButtonFTP", menu.ftpPanel.transform, BankPrefabs.FirstTimePack);
        menu.btnFTP = ftp.GetComponent<Button>();
        menu.txtFTPGolds = Make.Text("Golds", menu.ftpPanel.transform, "");
        menu.txtFTPRuby = Make.Text("Ruby", menu.ftpPanel.transform, "");
        menu.iapButtons = new[] { ftp };
        menu.punchZombiePanel = Make.Ui<RectTransform>("MiniGame", menu.transform).gameObject;
        menu.btnPlayPunchZombie = Make.Button("ButtonPlayMiniGame", menu.punchZombiePanel.transform);
        menu.btnLeaderboard = Make.Button("ButtonLeaderboard", menu.transform);
        menu.btnConnectFacebook = Make.Button("ButtonFacebook", menu.transform);
        Make.Text("Text", menu.btnConnectFacebook.transform, "CONNECT");
        menu.txtFBGift = Make.Text("FacebookGift", menu.transform, "");
        menu.txtFBMessage = Make.Text("FacebookMessage", menu.transform, "");
        return menu;
    }

    // The reveal: hidden until a claim, a box skeleton on real time (it plays in a frozen level too), and the animator
    // that shows the reward and pays it.
    static DailyBonusAnim Anim(Transform menu)
    {
        DailyBonusAnim anim = Make.Ui<DailyBonusAnim>("RewardReveal", menu);
        anim.gameObject.SetActive(false);
        anim.gameObject.AddComponent<Animator>();
        anim.dailyBonusOpenAnim = Make.Ui<SkeletonGraphic>("Box", anim.transform);
        anim.dailyBonusOpenAnim.unscaledTime = true;
        anim.icon = Make.Ui<Image>("Icon", anim.transform);
        anim.reward = Make.Text("Reward", anim.transform, "");
        anim.animationStart = "start";
        anim.animationNormal = "normal";
        anim.animationOpen = "open";
        anim.animationOpen4ever = "open4ever";
        anim.animationClose = "close";
        anim.animationEnd = "end";
        return anim;
    }
}
