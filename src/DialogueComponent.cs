/*
 * Starts a dialogue on the shared DialogueSystem with this component's icons, delay and text file.
 * On_EndDialogue then unsubscribes itself and raises OnEndDialogue, so each ShowDialogue call
 * produces at most one callback.
 */
using UnityEngine;

[System.Serializable]
public class DialogueComponent
{
    public Sprite[] icons;
    public TextAsset textFile;
    public System.Action OnEndDialogue;
    public float delayShowMessage = 0.1f;
    public void ShowDialogue()
    {
        Debug.Log("icons: " + icons.Length);
        Debug.Log("Instance: " + (DialogueSystem.Instance == null));
        DialogueSystem.Instance.Icons = icons;

        DialogueSystem.Instance.DelayShowMessage = delayShowMessage;
        DialogueSystem.Instance.StartDialogue(textFile);
        // The handler is added after StartDialogue and removed inside On_EndDialogue, which keeps
        // repeated calls from piling up handlers.
        DialogueSystem.Instance.Event_EndDialogue += On_EndDialogue;
    }

    void On_EndDialogue()
    {
        DialogueSystem.Instance.Event_EndDialogue -= On_EndDialogue;
        //Callback
        if (OnEndDialogue != null)
        {
            OnEndDialogue.Invoke();
        }
    }
}
