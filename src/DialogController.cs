/*
 * Shows one shared DialogScript with a message, then hides it when the dialog reports completion
 * and hands it to the caller's callback.
 */
using System;
using UnityEngine;

public class DialogController : InstanceManager<DialogController>
{
    public DialogScript dialog;

    public Action<DialogScript> OnDialogBecameInvisible;
    public void ShowDialog(string message, Action<DialogScript> OnDialogBecameInvisible = null)
    {
        if (!dialog.gameObject.activeInHierarchy)
        {
            dialog.gameObject.SetActive(true);

            dialog.SetMessage(message);

            dialog.OnDialogCompleted = OnDialogCompleted;
        }

        // The callback is replaced even when the dialog was already showing and kept its old
        // message, so only the latest caller is notified.
        this.OnDialogBecameInvisible = OnDialogBecameInvisible;
    }

    private void OnDialogCompleted(DialogScript obj)
    {
        if (dialog.gameObject.activeInHierarchy)
        {
            dialog.gameObject.SetActive(false);
        }
        if (OnDialogBecameInvisible != null)
            OnDialogBecameInvisible.Invoke(dialog);
    }
}
