/*
 * Quest button that checks InfinityGauntletManager once in Awake. If the quest is already
 * completed, the button is disabled and labelled "FOUND", and it gets no click handler. Otherwise
 * it shows "FIND", opens the quest info popup on click and subscribes to OnBuyStone so it can
 * switch to "FOUND" once the quest completes. OnDestroy removes that subscription.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonShowInfinityQuestInformation : MonoBehaviour
{
    public InfinityQuestType questType;

    private void Awake()
    {
        if (SingletonBehaviour<InfinityGauntletManager>.Instance.IsQuestCompleted(questType))
        {
            gameObject.GetComponent<Button>().interactable = false;
            gameObject.GetComponentInChildren<TextMeshProUGUI>().text = "FOUND";

            // Returning here skips both the click listener and the OnBuyStone subscription.
            return;
        }

        gameObject.GetComponent<Button>().onClick.AddListener(OnClickButton);
        gameObject.GetComponentInChildren<TextMeshProUGUI>().text = "FIND";
        SingletonBehaviour<InfinityGauntletManager>.Instance.OnBuyStone += OnBuyStone;
    }

    private void OnBuyStone()
    {
        if (SingletonBehaviour<InfinityGauntletManager>.Instance.IsQuestCompleted(questType))
        {
            gameObject.GetComponent<Button>().interactable = false;
            gameObject.GetComponentInChildren<TextMeshProUGUI>().text = "FOUND";

            return;
        }
    }

    private void OnDestroy()
    {
        // Unity's bool check on the instance is false for a destroyed object, so the unsubscribe
        // is skipped when the manager is already gone.
        if (SingletonBehaviour<InfinityGauntletManager>.Instance)
        {
            SingletonBehaviour<InfinityGauntletManager>.Instance.OnBuyStone -= OnBuyStone;
        }
    }

    private void OnClickButton()
    {
        GauntletQuestInfor questInfor = SingletonBehaviour<InfinityGauntletManager>.Instance.GetInfinityQuestInfor(questType);

        PopupInfinityQuestInformation.Show(questInfor);
    }
}
