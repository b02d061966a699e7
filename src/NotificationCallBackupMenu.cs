/*
 * A dialog that replays its ShowUp animation when shown and closes itself after intervalAutoHide
 * seconds of scaled game time; its back press does nothing.
 */
using System.Collections;
using UnityEngine;

public class NotificationCallBackupMenu : Dialog<NotificationCallBackupMenu>
{
    public float intervalAutoHide = 2f;

    private Animator animator;

    protected override void Awake()
    {
        base.Awake();
        Instance.animator = Instance.GetComponent<Animator>();
    }

    public static void Show()
    {
        Open();
        // Stopping first restarts the countdown if Show is called while the dialog is still open.
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.ShowUp());
    }

    public static void Hide()
    {
        Close();
    }

    private IEnumerator ShowUp()
    {
        if (animator != null)
        {
            animator.Play("ShowUp", -1, 0f);
        }

        yield return new WaitForSeconds(intervalAutoHide);
        Hide();
    }

    public override void OnBackPressed()
    {
    }
}
