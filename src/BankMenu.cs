/*
 * Runs the shop screen: laying out the purchase table, wiring each store purchase button to click
 * tracking, and handling purchase results from InAppPurchaseManager with analytics events and a
 * result dialog. Show opens the menu, stores the referrer, hooks the top bar's left button to the
 * hide animation and starts the show animation, which may end by opening the first-purchase
 * dialog. Closing runs the reverse order: hide animation, Hide, then OnBankClosed. The referrer
 * set in Show is read later by ShowFTPDialog, so Show must run before that dialog is reported.
 */
using Firebase.Analytics;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class BankMenu : Menu<BankMenu>
{
    /// <summary>
    /// Invoked after the hide animation and Hide have both finished; it stays unset unless another
    /// class assigns it.
    /// </summary>
    public UnityAction OnBankClosed;

    public TopBarMenu topBarMenu;
    public Button btnFreeRuby;
    public TableLayoutGroup tableLayoutGroup;
    public IAPButton[] purchaseButtons;

    /// <summary>
    /// Set by Show and later sent as the "referrer" parameter of the first-purchase dialog event.
    /// </summary>
    private string referrer = string.Empty;

    private void Start()
    {
        try
        {
            // Example: an aspect of 1.5 is below 1.7777778, so the narrow widths {460,320,320,320}
            // are used, and the row height becomes 400. At exactly 1.7777778 the wide widths are
            // chosen, but the row height is still 400, because the two checks use different
            // comparisons.
            tableLayoutGroup.ColumnWidths = Camera.main.aspect < 1.7777778f ? new float[]
                {460,320,320,320} :
                new float[]{500,350,350,350};
            tableLayoutGroup.MinimumRowHeight = Camera.main.aspect > 1.7777778f ? 370 : 400;
        }
        catch (System.Exception e)
        {

        }

        // If the layout setup throws, the catch swallows it, so the buttons and purchase handlers
        // below are still wired.
        InitButtons();

        // These are plain assignments, not event subscriptions, so each replaces any handler set
        // earlier on the manager; whichever object assigned last receives the purchase results.
        InAppPurchaseManager.Instance.OnCompletedPurchasing = OnCompletedPurchasingHandler;
        InAppPurchaseManager.Instance.OnFailedPurchasing = OnFailedPurchasingHandler;

        btnFreeRuby.onClick.AddListener(() =>
        {
            DailyBonusMenu.Show("bank_menu");
        });
    }

    public static void Show(string referrer)
    {
        Open();
        Instance.referrer = referrer;
        // A listener is added on every Show; Hide clears it with RemoveAllListeners so it doesn't
        // pile up across openings. That clear also drops the OnLeftButtonClick listener TopBarMenu
        // added in Awake.
        Instance.topBarMenu.buttonLeft.onClick.AddListener(Instance.HandleOnClosedBtn);

        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_BANK);
        Instance.PlayShowAnimation();
    }
    public static void Hide()
    {
        Instance.topBarMenu.buttonLeft.onClick.RemoveAllListeners();
        Close();
    }

    private void PlayShowAnimation()
    {
        StartCoroutine(ExecuteShowAnim());
    }

    private IEnumerator ExecuteShowAnim()
    {
        // The panel is hidden by setting alpha to 0 first, so it isn't visible at full opacity
        // before "show_menu" starts.
        Animator anim = GetComponent<Animator>();
        if (GetComponent<CanvasGroup>() != null)
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
        // The realtime waits aren't affected by Time.timeScale, so the animation timing still
        // holds when the game is paused.
        yield return new WaitForSecondsRealtime(0.1f);

        // The flag is read before the animation plays, and it defaults to 0 when the key is
        // missing. No code in this class writes it, so the dialog at the end opens on every show
        // until the flag is set elsewhere.
        int ftp = PlayerPrefsManager.GetInt("first_time_purchase", 0);

        float clipLength = 0.5f;
        if (anim != null)
        {
            anim.Play("show_menu");
        }

        // The fixed 0.5 s clip length plus 0.2 s gives a 0.7 s wait before the panel is made fully
        // opaque. The wait is the same whether or not an Animator exists.
        yield return new WaitForSecondsRealtime(clipLength + 0.2f);
        if (GetComponent<CanvasGroup>() != null)
        {
            GetComponent<CanvasGroup>().alpha = 1;
        }



        if (ftp == 0)
        {
            Instance.ShowFTPDialog();
        }
    }

    private void HandleOnClosedBtn()
    {
        StartCoroutine(ExecuteHideAnim());
    }

    private IEnumerator ExecuteHideAnim()
    {
        // Hiding waits 0.5 + 0.5 = 1.0 s in real time before Hide runs. OnBankClosed is raised
        // only after Close, so its listeners see the menu already closed.
        Animator anim = GetComponent<Animator>();

        float clipLength = 0.5f;
        if (anim != null)
        {
            anim.Play("hide_menu");
        }

        yield return new WaitForSecondsRealtime(clipLength + 0.5f);
        Hide();

        if (OnBankClosed != null)
        {
            OnBankClosed();
        }
    }

    private void InitButtons()
    {
        // init biến để dùng đc trực tiếp khi hàm đc gọi đc gán vào
        for (int i = 0; i < purchaseButtons.Length; i++)
        {
            int index = i;

            // Each button is registered with the manager and then given its click-tracking
            // listener, so a click both starts the purchase through the manager and is reported
            // here.
            InAppPurchaseManager.Instance.RegisterIAPButton(purchaseButtons[index]);
            OnButtonClickHandler(purchaseButtons[index]);
        }
    }

    private void OnButtonClickHandler(IAPButton button)
    {
        // This listener is added alongside whatever the IAPButton already does on click; it reports
        // the click and takes the purchase results back from the first-purchase dialog shown over the bank.
        button.GetComponent<Button>().onClick.AddListener(() =>
        {
            InAppPurchaseManager.Instance.OnCompletedPurchasing = OnCompletedPurchasingHandler;
            InAppPurchaseManager.Instance.OnFailedPurchasing = OnFailedPurchasingHandler;
            // The product can be null here. In that case the event carries only productId, and the
            // store details below are skipped.
            Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(button.productId);

            System.Collections.Generic.List<Parameter> parameters =
                new System.Collections.Generic.List<Parameter>();
            parameters.Add(new Parameter("productId", button.productId));

            if (product != null)
            {
                parameters.Add(new Parameter("transactionID", TextUtil.ToString(product.transactionID)));
                parameters.Add(new Parameter("availableToPurchase", TextUtil.ToString(product.availableToPurchase)));
                parameters.Add(new Parameter("definition.id", product.definition.id));
                parameters.Add(new Parameter("definition.storeSpecificId", TextUtil.ToString(product.definition.storeSpecificId)));
                parameters.Add(new Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)));
                parameters.Add(new Parameter("metadata.isoCurrencyCode", TextUtil.ToString(product.metadata.isoCurrencyCode)));
                parameters.Add(new Parameter("metadata.localizedPrice", TextUtil.ToString(product.metadata.localizedPrice)));
                parameters.Add(new Parameter("metadata.localizedTitle", TextUtil.ToString(product.metadata.localizedTitle)));
                parameters.Add(new Parameter("metadata.localizedPriceString", TextUtil.ToString(product.metadata.localizedPriceString)));
                parameters.Add(new Parameter("metadata.localizedDescription", TextUtil.ToString(product.metadata.localizedDescription)));
                parameters.Add(new Parameter("receipt", TextUtil.ToString(product.receipt)));
            }

            // The event name is built from the product id, so each product gets its own click
            // event.
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_BANK_IAP_CLICK, button.productId),
                                                parameters.ToArray());
        });
    }

    /// <summary>
    /// Tracking is wrapped in try so that an error while building the parameters (for example a
    /// null field on product or opCoin) never stops the thank-you dialog below from showing.
    /// </summary>
    private void OnCompletedPurchasingHandler(Product product, OpCoin opCoin)
    {
        // tracking complete
        try
        {
            OneTracker.Instance.SetUserProperty("purchased", "true");

            Parameter[] eventParameters = {
                                        new Parameter("transactionID", TextUtil.ToString(product.transactionID)),
                                        new Parameter("availableToPurchase", TextUtil.ToString(product.availableToPurchase)),
                                        new Parameter("definition.id", product.definition.id),
                                        new Parameter("definition.storeSpecificId", TextUtil.ToString(product.definition.storeSpecificId)),
                                        new Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)),
                                        new Parameter("metadata.isoCurrencyCode", TextUtil.ToString(product.metadata.isoCurrencyCode)),
                                        new Parameter("metadata.localizedPrice", TextUtil.ToString(product.metadata.localizedPrice)),
                                        new Parameter("metadata.localizedTitle", TextUtil.ToString(product.metadata.localizedTitle)),
                                        new Parameter("metadata.localizedPriceString", TextUtil.ToString(product.metadata.localizedPriceString)),
                                        new Parameter("metadata.localizedDescription", TextUtil.ToString(product.metadata.localizedDescription)),
                                        new Parameter("receipt", TextUtil.ToString(product.receipt)),
                                        new Parameter("reward_gold", TextUtil.ToString(opCoin.gold)),
                                        new Parameter("reward_ruby", TextUtil.ToString(opCoin.ruby)),
                                       };
            // The success event name is keyed by definition.id and carries the reward amounts next
            // to the store details.
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_BANK_IAP_SUCCESS, product.definition.id),
                                                eventParameters
                                            );
        }
        catch (System.Exception e)
        {

        }


        new DialogBuilder().SetTitle("SUCCESS").SetMessage("Thank you very much for your purchase!").Show();
    }

    /// <summary>
    /// Same structure as the success handler: tracking inside try, then a dialog that always shows.
    /// </summary>
    private void OnFailedPurchasingHandler(Product product, PurchaseFailureReason reason)
    {
        // tracking fail
        try
        {
            Parameter[] eventParameters = {
                                        new Parameter("transactionID", TextUtil.ToString(product.transactionID)),
                                        new Parameter("availableToPurchase", TextUtil.ToString(product.availableToPurchase)),
                                        new Parameter("definition.id", product.definition.id),
                                        new Parameter("definition.storeSpecificId", TextUtil.ToString(product.definition.storeSpecificId)),
                                        new Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)),
                                        new Parameter("metadata.isoCurrencyCode", TextUtil.ToString(product.metadata.isoCurrencyCode)),
                                        new Parameter("metadata.localizedPrice", TextUtil.ToString(product.metadata.localizedPrice)),
                                        new Parameter("metadata.localizedTitle", TextUtil.ToString(product.metadata.localizedTitle)),
                                        new Parameter("metadata.localizedPriceString", TextUtil.ToString(product.metadata.localizedPriceString)),
                                        new Parameter("metadata.localizedDescription", TextUtil.ToString(product.metadata.localizedDescription)),
                                        new Parameter("receipt", TextUtil.ToString(product.receipt)),
                                        new Parameter("reason", TextUtil.ToString(reason))
                                       };
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_BANK_IAP_FAIL, product.definition.id),
                                                eventParameters
                                            );
        }
        catch (System.Exception e)
        {

        }

        // A player cancellation gets a message pointing to other ways to earn currency; every
        // other failure reason gets the generic retry notice.
        if (reason == PurchaseFailureReason.UserCancelled)
        {
            new DialogBuilder().SetTitle("EXPENSIVE?").SetMessage("You can earn gold and rubies in the Cinema and \"Punk Zombie\" mini-games").Show();
        }
        else
        {
            new DialogBuilder().SetTitle("NOTICE").SetMessage("Oops! Something went wrong!\nPlease try again later!").Show();
        }
    }

    /// <summary>
    /// The dialog opens before the event is sent. Example: with stage 2 and level 5 selected,
    /// current_level is "level_2_5".
    /// </summary>
    public void ShowFTPDialog()
    {
        PurchaseDialog.Show();

        Parameter[] eventParameters = {
                                        new Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(),
                                                                    PlayerPrefsManager.GetSelectedLevel())
                                                     ),
                                        new Parameter("source", "bank_menu"),
                                        new Parameter("referrer", referrer)
                                        };
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_FTP_BANK_AUTO_SHOW,
                eventParameters
            );
    }
}
