/*
 * Hides the shop area until saved progress shows any completed level or stage. It rechecks shortly
 * after start and whenever the main menu becomes visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AreaShop : AreaBase
{
    // Start is called before the first frame update
    protected IEnumerator Start()
    {
        SetActiveArea(false);
        // Realtime wait, so the 0.2 seconds pass even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(0.2f);
        CheckStageStatus();
    }

    protected override void OnClickButtonSelectArea()
    {
        EquipMenu.ShowShop();
    }

    protected override void OnMainMenuVisible(OnMainMenuVisible parameters)
    {
        base.OnMainMenuVisible(parameters);
        CheckStageStatus();
    }

    protected override void CheckStageStatus()
    {
        SetActiveArea(false);
        // Stays hidden only when both counts are zero; stage 1 with level 0 already shows it.
        if (PlayerPrefsManager.GetCompletedLevel() == 0 && PlayerPrefsManager.GetCompletedStage() == 0){
            return;
        }

        SetActiveArea(true);
    }
}
