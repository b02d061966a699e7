/*
 * Presents the first-time purchase offer: Show opens the dialog, starts its fade-in, then wires
 * the buy and close buttons and fills in the bonus amounts from RemoteSettingsConfig. A click on
 * the buy button logs an analytics event with whatever store product data is available. The
 * purchase outcome arrives through the two handlers installed on InAppPurchaseManager. Success and
 * most failures show a message dialog and run the hide animation, which closes the dialog after a
 * fixed real-time delay; a user cancellation shows a hint and leaves the offer open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PurchaseDialog : Dialog<PurchaseDialog>
{
    public IAPButton btnBuy;
    public Button btnClose;
    public TextMeshProUGUI txtGolds;
    public TextMeshProUGUI txtRuby;

    /// <summary>
    /// Looked up again at the start of each animation coroutine, so this field only caches the
    /// Animator on this object.
    /// </summary>
    private Animator anim;

    public static void Show()
    {
        Open();
        Instance.PlayShowAnimation();
        // StartCoroutine runs the show coroutine up to its first wait, so alpha is already 0 when
        // Init fills the texts, and the values are in place before show_menu plays.
        Instance.Init();
    }

    private void Hide()
    {
        StartCoroutine(ExecuteHideAnim());
    }

    private void Init()
    {
        // Plain assignment replaces whatever handlers the manager held before, rather than adding
        // to them.
        InAppPurchaseManager.Instance.OnCompletedPurchasing = OnCompletedPurchasingHandler;
        InAppPurchaseManager.Instance.OnFailedPurchasing = OnFailedPurchasingHandler;
        InAppPurchaseManager.Instance.RegisterIAPButton(btnBuy);
        // Adds an analytics listener to the same button the IAP manager just registered; this
        // listener only reports the click and does not start the purchase itself.
        OnButtonClickHandler(btnBuy);
        btnClose.onClick.AddListener(Hide);
        var firstTimePurchaseGolds = RemoteSettingsConfig.FirstTimePurchaseGolds;
        // Uses a short suffix only for exact multiples. For example, 3000000 becomes "3m" and
        // 25000 becomes "25k". 2500 falls through to the plain format, and 1500000, which is not a
        // whole number of millions, shows as "1500k". Exactly 1000000 is not above the million
        // limit, so it shows as "1000k".
        if (firstTimePurchaseGolds > 1000000 && firstTimePurchaseGolds % 1000000 == 0)
        {
            // The modulo check above makes the division exact, so Math.Floor never changes the
            // value.
            txtGolds.text = $"{Math.Floor((double) (firstTimePurchaseGolds / 1000000))}m";
        }
        else if (firstTimePurchaseGolds > 1000 && firstTimePurchaseGolds % 1000 == 0)
        {
            txtGolds.text = $"{Math.Floor((double) (firstTimePurchaseGolds / 1000))}k";
        }
        else
        {
            txtGolds.text = TextUtil.ToString(firstTimePurchaseGolds);
        }

        // Rubies always use the plain format, without the k or m shortening.
        txtRuby.text = TextUtil.ToString(RemoteSettingsConfig.FirstTimePurchaseRuby);
    }

    void OnButtonClickHandler(IAPButton button)
    {
        button.GetComponent<Button>().onClick.AddListener(() =>
        {
            // If GetProduct returns null, the event carries only productId.
            Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(button.productId);
            List<Firebase.Analytics.Parameter> parameters = new List<Firebase.Analytics.Parameter>();
            parameters.Add(new Firebase.Analytics.Parameter("productId", button.productId));
            if (product != null)
            {
                parameters.Add(new Firebase.Analytics.Parameter("transactionID", TextUtil.ToString(product.transactionID)));
                parameters.Add(new Firebase.Analytics.Parameter("availableToPurchase",
                    TextUtil.ToString(product.availableToPurchase)));
                parameters.Add(new Firebase.Analytics.Parameter("definition.id", product.definition.id));
                parameters.Add(new Firebase.Analytics.Parameter("definition.storeSpecificId",
                    TextUtil.ToString(product.definition.storeSpecificId)));
                parameters.Add(new Firebase.Analytics.Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)));
                parameters.Add(new Firebase.Analytics.Parameter("metadata.isoCurrencyCode",
                    TextUtil.ToString(product.metadata.isoCurrencyCode)));
                parameters.Add(new Firebase.Analytics.Parameter("metadata.localizedPrice",
                    TextUtil.ToString(product.metadata.localizedPrice)));
                parameters.Add(new Firebase.Analytics.Parameter("metadata.localizedTitle",
                    TextUtil.ToString(product.metadata.localizedTitle)));
                parameters.Add(new Firebase.Analytics.Parameter("metadata.localizedPriceString",
                    TextUtil.ToString(product.metadata.localizedPriceString)));
                parameters.Add(new Firebase.Analytics.Parameter("metadata.localizedDescription",
                    TextUtil.ToString(product.metadata.localizedDescription)));
                parameters.Add(new Firebase.Analytics.Parameter("receipt", TextUtil.ToString(product.receipt)));
            }

            // The product id is inserted into the click event format, so each product is logged
            // under its own event name.
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_FTP_IAP_CLICK, button.productId),
                parameters.ToArray());
        });
    }

    void OnCompletedPurchasingHandler(Product product, OpCoin opCoin)
    {
        // Building the parameters reads many product fields. Any exception while building or
        // sending the event is discarded, so the thank-you dialog and Hide below still run.
        try
        {
            // Set before the parameters are built, so the purchaser property is recorded even if
            // reading the product fields throws.
            OneTracker.Instance.SetUserProperty("purchased", "true");
            Firebase.Analytics.Parameter[] parameters =
            {
                new Firebase.Analytics.Parameter("transactionID", TextUtil.ToString(product.transactionID)),
                new Firebase.Analytics.Parameter("availableToPurchase", TextUtil.ToString(product.availableToPurchase)),
                new Firebase.Analytics.Parameter("definition.id", product.definition.id),
                new Firebase.Analytics.Parameter("definition.storeSpecificId",
                    TextUtil.ToString(product.definition.storeSpecificId)),
                new Firebase.Analytics.Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)),
                new Firebase.Analytics.Parameter("metadata.isoCurrencyCode",
                    TextUtil.ToString(product.metadata.isoCurrencyCode)),
                new Firebase.Analytics.Parameter("metadata.localizedPrice",
                    TextUtil.ToString(product.metadata.localizedPrice)),
                new Firebase.Analytics.Parameter("metadata.localizedTitle",
                    TextUtil.ToString(product.metadata.localizedTitle)),
                new Firebase.Analytics.Parameter("metadata.localizedPriceString",
                    TextUtil.ToString(product.metadata.localizedPriceString)),
                new Firebase.Analytics.Parameter("metadata.localizedDescription",
                    TextUtil.ToString(product.metadata.localizedDescription)),
                new Firebase.Analytics.Parameter("receipt", TextUtil.ToString(product.receipt)),
                new Firebase.Analytics.Parameter("reward_gold", TextUtil.ToString(opCoin.gold)),
                new Firebase.Analytics.Parameter("reward_ruby", TextUtil.ToString(opCoin.ruby))
            };
            OneTracker.Instance.TriggerEvent(
                string.Format(FireBaseEvent.EVENT_FTP_IAP_SUCCESS, product.definition.id),
                parameters);
        }
        catch (Exception)
        {
        }

        // Shown whether or not tracking succeeded; Hide then closes this dialog about one second
        // later.
        new DialogBuilder().SetTitle("SUCCESS").SetMessage("Thank you very much for your purchase!").Show();
        Hide();
    }

    void OnFailedPurchasingHandler(Product product, PurchaseFailureReason reason)
    {
        try
        {
            Firebase.Analytics.Parameter[] parameters =
            {
                new Firebase.Analytics.Parameter("transactionID", TextUtil.ToString(product.transactionID)),
                new Firebase.Analytics.Parameter("availableToPurchase", TextUtil.ToString(product.availableToPurchase)),
                new Firebase.Analytics.Parameter("definition.id", product.definition.id),
                new Firebase.Analytics.Parameter("definition.storeSpecificId",
                    TextUtil.ToString(product.definition.storeSpecificId)),
                new Firebase.Analytics.Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)),
                new Firebase.Analytics.Parameter("metadata.isoCurrencyCode",
                    TextUtil.ToString(product.metadata.isoCurrencyCode)),
                new Firebase.Analytics.Parameter("metadata.localizedPrice",
                    TextUtil.ToString(product.metadata.localizedPrice)),
                new Firebase.Analytics.Parameter("metadata.localizedTitle",
                    TextUtil.ToString(product.metadata.localizedTitle)),
                new Firebase.Analytics.Parameter("metadata.localizedPriceString",
                    TextUtil.ToString(product.metadata.localizedPriceString)),
                new Firebase.Analytics.Parameter("metadata.localizedDescription",
                    TextUtil.ToString(product.metadata.localizedDescription)),
                new Firebase.Analytics.Parameter("receipt", TextUtil.ToString(product.receipt)),
                new Firebase.Analytics.Parameter("reason", TextUtil.ToString(reason))
            };
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_FTP_IAP_FAIL, product.definition.id),
                parameters);
        }
        catch (Exception)
        {
        }

        // A cancelled purchase returns early without calling Hide, so the offer stays on screen
        // behind the hint dialog.
        if (reason == PurchaseFailureReason.UserCancelled)
        {
            new DialogBuilder().SetTitle("EXPENSIVE?").SetMessage(
                    "You can earn gold and rubies in the Cinema and \"Punk Zombie\" mini-games")
                .Show();
            return;
        }

        // Every other failure reason ends the offer: the notice is shown and the dialog hides.
        new DialogBuilder().SetTitle("NOTICE").SetMessage("Oops! Something went wrong!\nPlease try again later!")
            .Show();
        Hide();
    }

    private void PlayShowAnimation()
    {
        StartCoroutine(ExecuteShowAnim());
    }

    /// <summary>
    /// Fades in from zero alpha and waits 0.1 s before playing show_menu. WaitForSecondsRealtime
    /// ignores Time.timeScale, so this still runs when the game's time scale is 0.
    /// </summary>
    private IEnumerator ExecuteShowAnim()
    {
        anim = GetComponent<Animator>();
        if (GetComponent<CanvasGroup>() != null)
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }

        yield return new WaitForSecondsRealtime(0.1f);
        if (anim != null)
        {
            anim.Play("show_menu");
        }
    }

    /// <summary>
    /// Plays hide_menu if an Animator exists, then always waits clipLength + 0.5 = 1.0 s of real
    /// time before calling Close, so the dialog closes even without an Animator.
    /// </summary>
    private IEnumerator ExecuteHideAnim()
    {
        anim = GetComponent<Animator>();
        // A fixed length assumed for the hide clip; it is not read from the Animator.
        var clipLength = .5f;
        if (anim != null)
        {
            anim.Play("hide_menu");
        }

        yield return new WaitForSecondsRealtime(clipLength + 0.5f);
        Close();
    }
}
