// The level's win, past the victory menu LevelPrefabs builds: the rate offer the manager shows after some victories
// (rate or later), the double-reward menu (double for a rewarded ad, or close) and the dialog their notices show in.
using UnityEngine;
using UnityEngine.UI;

public static class VictoryPrefabs
{
    public static void Build(MenuManager menus, Transform prefabs)
    {
        RateMenu rate = Make.Ui<RateMenu>("RateMenu", prefabs);
        rate.buttonRate = Make.Button("ButtonRate", rate.transform);
        rate.buttonLater = Make.Button("ButtonLater", rate.transform);
        menus.dialogPrefabs.Add(rate);

        DialogMenu dialog = Make.Ui<DialogMenu>("DialogMenu", prefabs);
        dialog.txtTitle = Make.Text("Title", dialog.transform, "");
        dialog.txtMessage = Make.Text("Message", dialog.transform, "");
        dialog.btnOK = Make.Button("ButtonOK", dialog.transform);
        dialog.btnClose = Make.Button("ButtonClose", dialog.transform);
        menus.dialogPrefabs.Add(dialog);

        DoubleRewardMenu reward = Make.Ui<DoubleRewardMenu>("DoubleRewardMenu", prefabs);
        reward.buttonDouble = Make.Button("ButtonDouble", reward.transform);
        reward.buttonClose = Make.Button("ButtonClose", reward.transform);
        reward.message = Make.Text("Message", reward.transform, "");
        reward.goldTxt = Make.Counter("Gold", reward.transform);
        reward.resultGoldTxt = Make.Counter("GoldDoubled", reward.transform);
        reward.rubyTxt = Make.Counter("Ruby", reward.transform);
        reward.resultRubyTxt = Make.Counter("RubyDoubled", reward.transform);
        reward.X2Gold = Make.Ui<RectTransform>("X2Gold", reward.transform).gameObject;
        reward.X2Ruby = Make.Ui<RectTransform>("X2Ruby", reward.transform).gameObject;
        menus.menuPrefabs.Add(reward);
    }
}
