/*
 * Base class for a clickable area on the main map. It wires its Button to OnClickButtonSelectArea,
 * checks its state at Start when the main menu exists, and listens for the menu's visible and
 * invisible events. Subclasses override the click, the check and the event handlers, and call
 * SetActiveArea to swap the active and inactive visuals and the button's interactability.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AreaBase : MonoBehaviour {

    [Header("Active states")]
    public GameObject activeState;
    public GameObject inActiveState;

    protected Button buttonArea;

    protected void Awake()
    {
        //getting component
        buttonArea = gameObject.GetComponent<Button>();

        //register click event
        buttonArea.onClick.AddListener(OnClickButtonSelectArea);
    }

    protected virtual void Start()
    {
        InitListeners();
    }

    protected virtual void InitListeners()
    {
        if (Menu<MainMenu>.Instance != null)
            CheckStageStatus();
        // Because of these subscriptions, each later change in menu visibility runs the subclass
        // handlers again.
        EventManager.Instance.AddListener<OnMainMenuVisible>(OnMainMenuVisible);
        EventManager.Instance.AddListener<OnMainMenuInvisible>(OnMainMenuInvisible);
    }

    protected virtual void OnMainMenuVisible(OnMainMenuVisible parameters)
    {

    }

    protected virtual void OnMainMenuInvisible(OnMainMenuInvisible parameters)
    {

    }


    protected virtual void OnClickButtonSelectArea()
    {
            
    }

    /// <summary>
    /// Set Active for button
    /// </summary>
    /// <param name="enable"></param>
    public virtual void SetActiveArea(bool enable)
    {
        activeState.SetActive(enable);
        inActiveState.SetActive(!enable);
        buttonArea.interactable = enable;
    }

    /// <summary>
    /// Set Active for button with lerping
    /// </summary>
    /// <param name="enable"></param>
    public void SetActiveArea(bool enable, float duration)
    {
        if(enable)
        {
            activeState.SetActive(true);
            // activeState needs a CanvasGroup. It fades in from 0 to 1 over duration, and the
            // inactive visual stays until the fade completes, which gives a crossfade.
            activeState.GetComponent<CanvasGroup>().alpha = 0.0f;
            activeState.GetComponent<CanvasGroup>().DOFade(enable ? 1 : 0, duration).OnComplete(() =>
            {
                inActiveState.SetActive(!enable);
            });
            buttonArea.interactable = enable;
        }
        else
        {
            // Disabling happens at once, with no fade.
            SetActiveArea(false);
        }
    }

    protected virtual void CheckStageStatus()
    {

    }
}
