using UnityEngine;

/// <summary>
/// Marks the level as the first-run intro: game play, menus and the player look for it to skip
/// records, pausing and tracking. It opens with the story dialogue. Its rescue button calls the
/// missiles down for free. Winning the intro saves it as passed, so later starts go to the main menu.
/// </summary>
public class IntroController : MonoBehaviour
{
    public DialogueComponent dialogue;

    void Start()
    {
        EventManager.Instance.AddListener<OnPlayerCompleteStageLevel>(OnPlayerCompleteStageLevel);
        Menu<GamePlayMenu>.Instance.buttonUseMissile.onClick.AddListener(OnClickButtonRescue);
        dialogue.ShowDialogue();
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnPlayerCompleteStageLevel>(OnPlayerCompleteStageLevel);
    }

    private void OnClickButtonRescue()
    {
        MissileSupportController.Instance.SpawnMissiles();
    }

    private void OnPlayerCompleteStageLevel(OnPlayerCompleteStageLevel eventParam)
    {
        PlayerPrefsManager.SetPassIntro(true);
    }
}
