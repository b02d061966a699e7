using UnityEngine;

public class CheatGame : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        if (Debug.isDebugBuild == false)
            return;
        var moneySystem = MoneySystem.Instance;
        moneySystem.AddGolds(90000000);
        moneySystem.AddRubys(90000000);
        PlayerPrefsManager.SetCompletedLevel(16);
        PlayerPrefsManager.SetCompletedStage(16);
    }
}
