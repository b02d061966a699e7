/*
 * A power-up that unlocks a fast-reload bonus once and keeps the reload decrease in player prefs.
 * CanUnlock needs the money system, no stored value yet, and enough rubies for Cost.
 */
using System;
using UnityEngine;

public class FastReloadingItem : PowerUpItem, IEquipmentInfor, IUnlockable
{
    private OpCoin cost = new OpCoin();
    private float decreasingPercent = .5F;
    public Action<bool> OnUnlockCompleted;

    public OpCoin Cost
    {
        get => cost;
        set => cost = value;
    }

    public float PersistentDecreasingPercent
    {
        get => PlayerPrefsManager.GetFastReloadingValue();
        set => PlayerPrefsManager.SetFastReloadingValue(value);
    }

    public override bool CanUnlock
    {
        get
        {
            // A stored value above zero means it is already unlocked. Once Unlock stores 0.5,
            // CanUnlock returns false and later Unlock calls do nothing.
            if (MoneySystem.Instance == null || PersistentDecreasingPercent > 0)
                return false;
            return MoneySystem.Instance.GetCurrentRubys() >= Cost.ruby;
        }
    }

    public void Unlock()
    {
        if (CanUnlock == false)
            return;

        PersistentDecreasingPercent = decreasingPercent;
        OnUnlockCompleted?.Invoke(true);
    }
}
