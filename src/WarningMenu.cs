/*
 * Shows a warning dialog with a message and one of two panels, normal or dangerous, chosen by the
 * WarningType. Show opens the dialog and then calls Init, which sets the text, toggles the panels
 * and restarts the ShowUp animation. Any of these parts may be left unassigned.
 */
using TMPro;
using UnityEngine;

public class WarningMenu : Dialog<WarningMenu>
{
    public TextMeshProUGUI txtMessage;
    public GameObject normalPanel;
    public GameObject dangerousPanel;

    private Animator animator;

    protected override void Awake()
    {
        base.Awake();
        Instance.animator = Instance.GetComponent<Animator>();
    }

    public static void Show(string message, WarningType type)
    {
        Open();
        Instance.Init(message, type);
    }

    public static void Hide()
    {
        Close();
    }

    private void Init(string message, WarningType type)
    {
        if (txtMessage != null)
        {
            txtMessage.text = message;
        }

        if (normalPanel != null)
        {
            normalPanel.SetActive(type == WarningType.Normal);
        }

        if (dangerousPanel != null)
        {
            dangerousPanel.SetActive(type == WarningType.Dangerous);
        }

        if (animator != null)
        {
            // Layer -1 and time 0 replay the ShowUp state from its beginning every time the
            // warning is shown.
            animator.Play("ShowUp", -1, 0f);
        }
    }

    public override void OnBackPressed()
    {
    }
}
