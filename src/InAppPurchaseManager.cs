/*
 * Pays out Unity IAP purchases. Menus register their IAPButtons, and a button's completion calls
 * OnPurchaseComplete. It looks up the reward, adds it through MoneySystem, counts first-time
 * purchases in player prefs, then hands the product and reward to whichever delegate is assigned.
 * Failures only pass through to OnFailedPurchasing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchaseManager : SingletonBehaviour<InAppPurchaseManager>
{
    [Serializable]
    public class ProductReward
    {
        /// <summary>
        /// Matched against product.definition.id; if several entries share an id, the first one
        /// wins.
        /// </summary>
        public string productId;
        public OpCoin reward = new OpCoin();
    }

    /// <summary>
    /// Plain delegates: the menu that assigned last gets the results.
    /// </summary>
    public Action<Product, OpCoin> OnCompletedPurchasing;
    public Action<Product, PurchaseFailureReason> OnFailedPurchasing;

    [Tooltip("Its reward comes from the remote settings, and buying it ends the first time purchase offer")]
    public string firstTimePurchaseProductId;
    public List<ProductReward> productRewards = new List<ProductReward>();

    /// <summary>
    /// Keeps each button subscribed only once; destroyed buttons compare equal to null and are
    /// pruned at the next registration.
    /// </summary>
    private readonly List<IAPButton> registeredButtons = new List<IAPButton>();

    public void RegisterIAPButton(IAPButton button)
    {
        // Menus register their buttons each time they are shown; a button must pay out only once.
        registeredButtons.RemoveAll(item => item == null);
        if (registeredButtons.Contains(button))
        {
            return;
        }

        registeredButtons.Add(button);
        button.onPurchaseComplete.AddListener(OnPurchaseComplete);
        button.onPurchaseFailed.AddListener(OnPurchaseFailed);
    }

    private void OnPurchaseComplete(Product product)
    {
        string productId = product.definition.id;
        OpCoin reward = GetReward(productId);

        MoneySystem.Instance.AddOpCoin(reward);

        if (productId == firstTimePurchaseProductId)
        {
            // This is a counter, not a flag: each purchase of that product adds one.
            PlayerPrefsManager.SetInt("first_time_purchase", PlayerPrefsManager.GetInt("first_time_purchase", 0) + 1);
        }

        if (OnCompletedPurchasing != null)
        {
            OnCompletedPurchasing(product, reward);
        }
    }

    private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        if (OnFailedPurchasing != null)
        {
            OnFailedPurchasing(product, reason);
        }
    }

    private OpCoin GetReward(string productId)
    {
        if (productId == firstTimePurchaseProductId)
        {
            // Remote settings decide this reward, so productRewards is never consulted for this
            // id.
            return new OpCoin { gold = RemoteSettingsConfig.FirstTimePurchaseGolds, ruby = RemoteSettingsConfig.FirstTimePurchaseRuby };
        }

        var productReward = productRewards.Find(item => item.productId == productId);
        // An unknown id yields an empty OpCoin, so the purchase completes with nothing added.
        return productReward != null ? productReward.reward : new OpCoin();
    }
}
