/*
 * Hides this first-time purchase panel and shows the free-ruby button once the stored
 * "first_time_purchase" count is above zero. Otherwise it wires the purchase button to open the
 * purchase dialog and log an analytics click event.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class FirstTimePurchasePanel : MonoBehaviour {

    public Button btnPurchase;
    public string source;
    public GameObject buttonFreeRuby;

	// Use this for initialization
	void Start () {
        int count = PlayerPrefsManager.GetInt("first_time_purchase", 0);
	    if(count > 0)
        {
            SetActiveButtonFreeRuby(true);
            gameObject.SetActive(false);
        }
        else
        {
            // The click listener is only added in this branch, and Check repeats the hide logic
            // without adding it.
            btnPurchase.onClick.AddListener(ShowDialog);
        }
	}

    public void Check()
    {
        int count = PlayerPrefsManager.GetInt("first_time_purchase", 0);
	    if(count > 0)
        {
            SetActiveButtonFreeRuby(true);
            gameObject.SetActive(false);
        }
    }

    void SetActiveButtonFreeRuby(bool enable)
    {
        if (buttonFreeRuby != null)
        {
            buttonFreeRuby.SetActive(enable);
        }
    }

    public void ShowDialog()
    {
        PurchaseDialog.Show();

        // Builds the level label from stage and level, so stage 2 level 5 gives "level_2_5".
        Parameter[] parameters = new Parameter[]
        {
            new Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())),
            new Parameter("source", source)
        };
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_FTP_BUTTON_CLICK, parameters);
    }
}
