/*
 * Shows an amount spent, e.g. 1500 as "-1,500" in an English culture, and deactivates the object
 * after intervalAutoHide seconds; each call restarts that countdown.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class NotificationPaymentAutoHide : MonoBehaviour
{
    public TextMeshProUGUI txtAmount;
    public float intervalAutoHide = 1.5f;

    public void ShowPayment(int amount)
    {
        gameObject.SetActive(true);

        if (txtAmount != null)
        {
            txtAmount.text = "-" + amount.ToString("N0");
        }

        StopAllCoroutines();
        StartCoroutine(AutoHide());
    }

    private IEnumerator AutoHide()
    {
        yield return new WaitForSeconds(intervalAutoHide);
        gameObject.SetActive(false);
    }
}
