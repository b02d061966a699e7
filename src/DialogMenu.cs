/*
 * Fills the single DialogMenu instance with text and callbacks on every Show. Each button first
 * hides the dialog, then runs its optional callback. Hide removes those listeners, so the next
 * Show starts without leftover handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class DialogMenu : Dialog<DialogMenu> {

    public TextMeshProUGUI txtTitle;
    public TextMeshProUGUI txtMessage;
    public Button btnOK;
    public Button btnClose;
    public UnityAction OnCancel;
    public bool cancelable = true;

    internal static DialogMenu Show(string title, string message, bool cancelable = true, 
        UnityAction OnPositiveButtonClick = null, UnityAction OnNegativeButtonClick = null, UnityAction OnCancel = null) {
        Open();
        Instance.txtTitle.text = title;
        Instance.txtMessage.text = message;
        Instance.cancelable = cancelable;
        Instance.OnCancel = OnCancel;
        // Hide runs before the callback, so a callback that opens another dialog starts from
        // cleared listeners.
        Instance.btnOK.onClick.AddListener(() => {
            Hide();

            if (OnPositiveButtonClick != null) {
                OnPositiveButtonClick();
            }
        });

        Instance.btnClose.onClick.AddListener(() =>
        {
            Hide();

            if (OnNegativeButtonClick != null) {
                OnNegativeButtonClick();
            }
        });

        return Instance;
    }

    public static void Hide() {
        Instance.btnOK.onClick.RemoveAllListeners();
        Instance.btnClose.onClick.RemoveAllListeners();
        Close();
    }

    /// <summary>
    /// When cancelable is false the back press is ignored entirely; otherwise OnCancel runs before
    /// the base handling.
    /// </summary>
    public override void OnBackPressed() {
        if (!cancelable) {
            return;
        }
        
        if (OnCancel != null) {
            OnCancel();
        }

        base.OnBackPressed();
    }
}
