/*
 * Shows a menu's top bar: a title, a left and right button, and gold and ruby balance buttons
 * whose taps are forwarded to the Action fields that owning menus set. Awake wires the clicks, and
 * Start subscribes to gold and ruby change events and then fills in the balances, which OnDestroy
 * undoes. A balance shows either as plain text or through a NumberCounterEffect when the button
 * has one. Change events send the delta to the counter and replay a scale-up animation.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TopBarMenu : MonoBehaviour
{
    public Action BtnLeftAction;
    public Action BtnRubyAction;
    public Action BtnGoldAction;
    public Action BtnRightAction;

    public TextMeshProUGUI barTitle;

    public Button buttonLeft;
    public Button buttonGold;
    public Button buttonRuby;
    public Button buttonRight;

    /// <summary>
    /// Every button is optional; a missing one simply gets no listener.
    /// </summary>
    private void Awake()
    {
        if (buttonLeft != null)
            buttonLeft.onClick.AddListener(OnLeftButtonClick);
        if (buttonGold != null)
            buttonGold.onClick.AddListener(OnGoldButtonClick);
        if (buttonRuby != null)
            buttonRuby.onClick.AddListener(OnRubyButtonClick);
        if (buttonRight != null)
            buttonRight.onClick.AddListener(OnRightButtonClick);


    }

    private void Start()
    {
        EventManager.Instance.AddListener<OnGoldChange>(OnGoldChange);
        EventManager.Instance.AddListener<OnRubyChange>(OnRubyChange);

        Init();
    }

    #region Init
    /// <summary>
    /// Without a counter effect, the balance is written as text with the "N0" format, e.g. 12345
    /// becomes "12,345" under an English culture. With a counter effect, the full current balance
    /// is passed with false. The change handlers instead pass only the changed amount, with true.
    /// </summary>
    private void Init()
    {
        if (buttonGold != null)
        {
            if (buttonGold.GetComponentInChildren<NumberCounterEffect>() == null)
            {
                buttonGold.GetComponentInChildren<TextMeshProUGUI>().text = MoneySystem.Instance.GetCurrentGolds().ToString("N0");

            }
            else
            {
                buttonGold.GetComponentInChildren<NumberCounterEffect>().AddValue(MoneySystem.Instance.GetCurrentGolds(), 0.5f, "N0", false);
            }
        }
        if (buttonRuby != null)
        {
            if (buttonRuby.GetComponentInChildren<NumberCounterEffect>() == null)
            {
                buttonRuby.GetComponentInChildren<TextMeshProUGUI>().text = MoneySystem.Instance.GetCurrentRubys().ToString("N0");

            }
            else
            {
                buttonRuby.GetComponentInChildren<NumberCounterEffect>().AddValue(MoneySystem.Instance.GetCurrentRubys(), 0.5f, "N0", false);
            }

        }
    }

    /// <summary>
    /// Re-reads both balances from MoneySystem, for callers that changed money without raising a
    /// change event.
    /// </summary>
    public void Refresh()
    {
        Init();
    }
    #endregion

    #region OnEvent
    public void OnRubyButtonClick()
    {
        if (BtnRubyAction != null)
        {
            BtnRubyAction();
        }
    }

    public void OnGoldButtonClick()
    {
        if (BtnGoldAction != null)
        {
            BtnGoldAction();
        }
    }

    /// <summary>
    /// Reached only while the Awake listener is still on buttonLeft; BankMenu.Hide removes all
    /// listeners from this button.
    /// </summary>
    public void OnLeftButtonClick()
    {
        if (BtnLeftAction != null)
        {
            BtnLeftAction();
        }
    }

    public void OnRightButtonClick()
    {
        if (BtnRightAction != null)
        {
            BtnRightAction();
        }
    }
    #endregion

    #region Set Delegate
    public void SetTitle(string text)
    {
        if (barTitle != null)
        {
            barTitle.text = text;
        }
    }
    #endregion

    /// <summary>
    /// Clearing the actions drops references to the owning menus' callbacks. The removals pair with
    /// the subscriptions made in Start.
    /// </summary>
    private void OnDestroy()
    {
        BtnLeftAction = null;
        BtnRubyAction = null;
        BtnGoldAction = null;
        BtnRightAction = null;

        EventManager.Instance.RemoveListener<OnGoldChange>(OnGoldChange);
        EventManager.Instance.RemoveListener<OnRubyChange>(OnRubyChange);
    }

    /// <summary>
    /// The text-only path ignores the event amount and re-reads the total, while the counter path
    /// adds parameters.changeAmounts. The scale-up plays only on the counter path. A hidden bar is
    /// left as it is: its menu refreshes it when shown again.
    /// </summary>
    private void OnGoldChange(OnGoldChange parameters)
    {
        if (buttonGold != null && buttonGold.gameObject.activeInHierarchy)
        {
            if (buttonGold.GetComponentInChildren<NumberCounterEffect>() == null)
            {
                buttonGold.GetComponentInChildren<TextMeshProUGUI>().text = MoneySystem.Instance.GetCurrentGolds().ToString("N0");

            }
            else
            {
                buttonGold.GetComponentInChildren<NumberCounterEffect>().AddValue(parameters.changeAmounts, 0.5f, "N0", true);
                DoGoldUICollection();
            }
        }
    }

    private void OnRubyChange(OnRubyChange parameters)
    {
        if (buttonRuby != null && buttonRuby.gameObject.activeInHierarchy)
        {
            if (buttonRuby.GetComponentInChildren<NumberCounterEffect>() == null)
            {
                buttonRuby.GetComponentInChildren<TextMeshProUGUI>().text = MoneySystem.Instance.GetCurrentRubys().ToString("N0");

            }
            else
            {
                buttonRuby.GetComponentInChildren<NumberCounterEffect>().AddValue(parameters.changeAmounts, 0.5f, "N0", true);
                DoRubyUICollection();
            }

        }
    }

    private void DoGoldUICollection()
    {
        if (buttonGold.GetComponent<Animator>() == null)
        {
            Debug.LogWarning("Gold UI Animator is null");
            return;
        }

        // Layer -1 with normalized time 0 restarts "ScaleUp" from the beginning, even when it is
        // already playing, so quick successive changes each replay it.
        buttonGold.GetComponent<Animator>().Play("ScaleUp", -1, 0);
    }

    private void DoRubyUICollection()
    {
        if (buttonRuby.GetComponent<Animator>() == null)
        {
            Debug.LogWarning("Ruby UI Animator is null");
            return;
        }

        buttonRuby.GetComponent<Animator>().Play("ScaleUp", -1, 0);
    }
}
