/*
 * Draws one quest row: its text, stone icon, and either a done mark or a button that runs the
 * given callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemGuantletQuestInformation : MonoBehaviour
{
    public TextMeshProUGUI textIndex;
    public TextMeshProUGUI textInformation;
    public Image icon;
    public Button buttonGoQuest;
    public GameObject completedMark;

    public void Init(GauntletQuestInfor infor, Action onClickButtonGoQuest)
    {
        textInformation.text = infor.information;
        // Without an icon, the sprite set on the prefab stays.
        if (infor.icon != null)
        {
            icon.sprite = infor.icon;
        }

        bool isCompleted = SingletonBehaviour<InfinityGauntletManager>.Instance.IsQuestCompleted(infor.questType);
        completedMark.SetActive(isCompleted);
        buttonGoQuest.gameObject.SetActive(!isCompleted);

        // Clearing first keeps a reused row from also running earlier callbacks.
        buttonGoQuest.onClick.RemoveAllListeners();
        buttonGoQuest.onClick.AddListener(() => onClickButtonGoQuest());
    }

    public void SetIndex(int index)
    {
        textIndex.text = index.ToString();
    }
}
