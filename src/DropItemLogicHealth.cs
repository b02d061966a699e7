/*
 * Queues HP drops when the player's health falls to a configured fraction. Each health change,
 * while the rule is active and items remain, compares current/max health with
 * _healthPercentToDropHPItem. At or below that value, the item at currentItemIndex goes into the
 * manager's waiting bucket at the first free enemy index after those already born. The rule then
 * turns off until an HP drop is received, which also advances the index, or until the player
 * revives.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable, DataContract]
public class DropItemLogicHealth : DropItemLogicBase
{
    [DataMember]
    public List<ItemDropInformation> _informations;

    [Header ("DropItemLogicHealth")]
    [DataMember]
    public float _healthPercentToDropHPItem = 0.5f;

    #region PUBLIC

    public override void Init ()
    {
        base.Init ();
    }

    protected override void RegisterListener ()
    {
        base.RegisterListener ();

        EventManager.Instance.AddListener<OnPlayerHealthChange> (OnPlayerHealthChange);
        EventManager.Instance.AddListener<OnPlayerReceiveHPDrop> (OnPlayerReceiveHPDropSuccess);
    }

    /// <summary>
    /// Reactivates the rule and moves to the next configured item, so each received drop allows a
    /// new one.
    /// </summary>
    private void OnPlayerReceiveHPDropSuccess (OnPlayerReceiveHPDrop eventParam)
    {
        IsActive = true;

        currentItemIndex += 1;
    }

    private void OnPlayerHealthChange (OnPlayerHealthChange eventParam)
    {
        if (!IsActive) {
            return;
        }

        if (IsDropAllItems ()) {
            return;
        }

        // Example: 40 of 100 health gives 0.4, at or below the default 0.5, so an item is queued;
        // 60 gives 0.6 and returns.
        float currentHealthRate = eventParam.currentHealth / eventParam.maxHealth;

        if (currentHealthRate > _healthPercentToDropHPItem) { // chỉ drop nếu sau 1 lần bị thương current health < _healthPercentToDropHPItem
            return;
        }

        // With 12 enemies born, index 13 is tried first, then 14 if 13 is taken.
        int totalZombies = _currentWave.GetTotalZombieBorned ();
        ReturnResult addToBucketResult = ReturnResult.Fail;
        while (addToBucketResult == ReturnResult.Fail) {
            totalZombies += 1;
            addToBucketResult = DroppingItemManager.Instance.AddDropItemToWaitingBucket (totalZombies, _informations [currentItemIndex]);
        }

        // Prevents repeated hits at low health from queuing more items before this one is
        // received.
        IsActive = false;
    }

    private bool IsDropAllItems ()
    {
        return currentItemIndex >= _informations.Count;
    }

    /// <summary>
    /// Reactivates the rule without advancing currentItemIndex.
    /// </summary>
    protected override void OnReviveSuccess (OnReviveSuccess eventParam)
    {
        IsActive = true;
    }

    protected override void DebugAllItems ()
    {
        for (int i = 0; i < _informations.Count; i++) {
            HA_DebugHelper.LogFormat ("=========DropItemLogicHealth========Item: {0} - Chance: {1} - Amount: {2} - _healthPercentToDropHPItem: {3}", _informations [i]._type.ToString (), _informations [i]._chance, _informations [i]._amounts, _healthPercentToDropHPItem);
        }
    }

    #endregion
}
