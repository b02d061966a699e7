using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Plays a conversation from a text file, one line per message, each shown in the dialog after DelayShowMessage.
// The speaker icons take turns line by line; Event_EndDialogue is raised after the last message is clicked away.
public class DialogueSystem : InstanceManager<DialogueSystem>
{
    public DialogScript dialog;
    public Image imgIcon;

    public event Action Event_EndDialogue;

    public Sprite[] Icons { get; set; }
    public float DelayShowMessage { get; set; }

    string[] messages;
    int messageIndex;

    public void StartDialogue(TextAsset textFile)
    {
        messages = textFile.text.Replace("\r", string.Empty).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        messageIndex = 0;
        StopAllCoroutines();
        StartCoroutine(ShowMessage());
    }

    IEnumerator ShowMessage()
    {
        dialog.gameObject.SetActive(false);
        yield return new WaitForSecondsRealtime(DelayShowMessage);

        if (messageIndex >= messages.Length)
        {
            if (Event_EndDialogue != null)
            {
                Event_EndDialogue();
            }
            yield break;
        }

        if (imgIcon != null && Icons != null && Icons.Length > 0)
        {
            imgIcon.sprite = Icons[messageIndex % Icons.Length];
        }
        dialog.SetMessage(messages[messageIndex]);
        dialog.OnDialogCompleted = OnDialogCompleted;
        dialog.gameObject.SetActive(true);
    }

    void OnDialogCompleted(DialogScript script)
    {
        messageIndex++;
        StartCoroutine(ShowMessage());
    }
}
