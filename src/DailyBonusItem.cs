/*
 * Shows one day's tile in the daily bonus list: its title, a checked mark and the reward amount.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusItem : MonoBehaviour
{
    public Image icon;
    public Image checkedIcon;
    public TextMeshProUGUI day;
    public TextMeshProUGUI reward;
    public OpCoin opCoin = new OpCoin();

    public void Checked(bool isChecked)
    {
        if (checkedIcon != null)
        {
            checkedIcon.gameObject.SetActive(isChecked);
        }

        if (reward != null)
        {
            // A single currency shows just its number, such as "+100". Gold 100 with ruby 5 shows
            // "+100 golds" and "+5 rubys" on two lines.
            if (opCoin.ruby <= 0)
            {
                reward.text = $"+{opCoin.gold}";
            }
            else if (opCoin.gold <= 0)
            {
                reward.text = $"+{opCoin.ruby}";
            }
            else
            {
                reward.text = String.Format("+{0} golds\n+{1} rubys", opCoin.gold, opCoin.ruby);
            }
        }
    }

    public void SetTitle(string title)
    {
        if (day != null)
        {
            day.text = title;
        }
    }
}
