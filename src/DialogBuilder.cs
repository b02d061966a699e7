/*
 * Collects a dialog's title, message, cancel flag, negative button visibility and three callbacks
 * through chained setters that each return the same builder. Show then passes them all at once to
 * DialogMenu.Show, shows or hides its close button and returns DialogMenu.Instance.
 */
using UnityEngine;
using UnityEngine.Events;

public class DialogBuilder {
    private string title;
    private string message;
    private UnityAction OnPositiveButtonClick;
    private UnityAction OnNegativeButtonClick;
    private UnityAction OnCancel;
    /// <summary>
    /// Defaults to true, so back presses reach OnCancel unless SetCancelable(false) is called.
    /// </summary>
    private bool cancelable = true;
    private bool showNegativeButton = true;

    public DialogBuilder() {

    }

    public DialogBuilder SetTitle(string title) {
        this.title = title;
        return this;
    }

    public DialogBuilder SetMessage(string message) {
        this.message = message;
        return this;
    }

    public DialogBuilder SetCancelable(bool cancelable) {
        this.cancelable = cancelable;
        return this;
    }

    public DialogBuilder ShowNegativeButton(bool showNegativeButton) {
        this.showNegativeButton = showNegativeButton;
        return this;
    }

    public DialogBuilder SetOnPositiveButtonClick(UnityAction OnPositiveButtonClick) {
        this.OnPositiveButtonClick = OnPositiveButtonClick;
        return this;
    }

    public DialogBuilder SetOnNegativeButtonClick(UnityAction OnNegativeButtonClick) {
        this.OnNegativeButtonClick = OnNegativeButtonClick;
        return this;
    }

    public DialogBuilder SetOnCancel(UnityAction OnCancel) {
        this.OnCancel = OnCancel;
        return this;
    }

    /// <summary>
    /// Unset callbacks are passed as null. The builder keeps its values, so calling Show again
    /// reopens the same dialog.
    /// </summary>
    public DialogMenu Show() {
        DialogMenu.Show(title, message, cancelable, OnPositiveButtonClick, OnNegativeButtonClick, OnCancel);
        DialogMenu.Instance.btnClose.gameObject.SetActive(showNegativeButton);
        return DialogMenu.Instance;
    }
}
