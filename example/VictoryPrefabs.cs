// The level's win, past the victory menu LevelPrefabs builds: the rate offer the manager shows after some victories
// (rate or later) and the dialog the notices show in.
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
    }
}
