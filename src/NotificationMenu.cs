/*
 * A dialog with one message; with isAutoHide it closes after intervalAutoHide seconds, and its
 * back press does nothing.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class NotificationMenu : Dialog<NotificationMenu>
{
    public TextMeshProUGUI txtMessage;
    public float intervalAutoHide = 1.5f;

    public static void Show(string message, bool isAutoHide = false)
    {
        Open();
        Instance.Init(message, isAutoHide);
    }

    public static void Hide()
    {
        Close();
    }

    private void Init(string message, bool isAutoHide)
    {
        // Cancels an earlier auto-hide, so it cannot close a newer message early, and a message
        // shown without auto-hide stays up.
        StopAllCoroutines();

        if (txtMessage != null)
        {
            txtMessage.text = message;
        }

        if (isAutoHide)
        {
            StartCoroutine(AutoHide());
        }
    }

    // Real time, so the notification also goes away while the game is paused.
    private IEnumerator AutoHide()
    {
        yield return new WaitForSecondsRealtime(intervalAutoHide);
        Hide();
    }

    public override void OnBackPressed()
    {
    }
}
