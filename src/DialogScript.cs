/*
 * Drives one dialog box through three click states: NONE while text is still typing, FULL_TEXT
 * once it is all visible, and COMPLETED after the closing click. OnEnable subscribes to the button
 * and to the attached TeleTypeEffect, and OnDisable undoes both. The first click finishes the
 * typing and the second raises OnDialogCompleted.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class DialogScript : MonoBehaviour
{
    public Button button;
    public Action<DialogScript> OnDialogCompleted;
    public TextMeshProUGUI txtDialog;
    TeleTypeEffect teleType;
    DIALOG_STATE dialogState;

    public void SetMessage(string msg)
    {
        if (txtDialog != null)
        {
            txtDialog.text = msg;
        }
    }

    private void OnEnable()
    {
        button.onClick.AddListener(this.OnDialogClicked);
        // The state is reset on every enable, so a reused dialog starts from the typing stage
        // again.
        dialogState = DIALOG_STATE.NONE;
        if(txtDialog == null)
        {
            return;
        }
        teleType = txtDialog.GetComponent<TeleTypeEffect>();
        if (teleType)
        {
            teleType.OnFirstTimeFinished += OnFirstTimeFinished;
        }
    }

    void OnFirstTimeFinished(TeleTypeEffect teleTypeEffect)
    {
        // The typing effect reached full text by itself, so the next click closes the dialog
        // instead of skipping the typing.
        dialogState = DIALOG_STATE.FULL_TEXT;
    }

    void OnDialogClicked()
    {
        if (dialogState == DIALOG_STATE.NONE)
        {
            // don't display full text --> get the full text now
            var teleType = txtDialog.GetComponent<TeleTypeEffect>();
            if (teleType)
            {
                teleType.ForceFinish();
            }
            dialogState = DIALOG_STATE.FULL_TEXT;
        }
        else if (dialogState == DIALOG_STATE.FULL_TEXT)
        {
            //Close dialog
            dialogState = DIALOG_STATE.COMPLETED;
            if (OnDialogCompleted != null)
                OnDialogCompleted.Invoke(this);
        }
    }

    private void OnDisable()
    {
        // All listeners are removed, so the AddListener in OnEnable never stacks duplicates across
        // show and hide cycles.
        button.onClick.RemoveAllListeners();
        if (teleType)
        {
            teleType.OnFirstTimeFinished -= OnFirstTimeFinished;
        }
    }
}
