/*
 * Plain data bundle for a quest popup: type, text, icon and a go-to-quest click callback.
 */
using I2.Loc;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GauntletQuestInfor 
{
    public InfinityQuestType questType;
    public string information;
    public Sprite icon;
    public System.Action OnClickButtonGoQuest;
}
