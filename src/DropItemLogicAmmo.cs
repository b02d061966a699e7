/*
 * Decides when to queue the next ammo drop by tracking how much backpack ammo the player has left.
 * When the show-up phase ends, it sums RestClip over every active gun except the M4A1 and keeps
 * that sum as the maximum. Each reload of a gun other than the M4A1 then lowers the current count
 * by one. Once current divided by maximum falls to _ammoPercentToDrop or below, the item at
 * currentItemIndex is queued in DroppingItemManager's waiting bucket and the rule turns inactive.
 * Receiving an ammo drop recounts the ammo, reactivates the rule and moves on to the next item.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable, DataContract]
public class DropItemLogicAmmo : DropItemLogicBase
{
    /// <summary>
    /// Drops handed out in list order, one per low-ammo trigger, and picked by currentItemIndex.
    /// </summary>
    [DataMember]
    public List<ItemDropInformation> _informations;

    [Header ("DropItemLogicAmmo")]
    [DataMember]
    public float _ammoPercentToDrop = 0.5f; // drop nếu ammo rơi hết % này

    private int ItemLeftCount {
        get {
            return _informations.Count;
        }
    }

    /// <summary>
    /// The divisor of the ammo ratio, captured once when the show-up phase ends.
    /// </summary>
    private int maxBackPackAmmo;// Số đạn lúc đầu
    private int currentBackPackAmmo; // Số đạn hiện tại

    #region PUBLIC

    public override void Init ()
    {
        base.Init ();

        HandleInitLogic ();
    }

    #endregion

    #region PRIVATE

    private void HandleInitLogic ()
    {
        DebugTestAmmoItems ();
    }

    private void DebugTestAmmoItems ()
    {
    }

    protected override void RegisterListener ()
    {
        base.RegisterListener ();

        EventManager.Instance.AddListener<Event_WeaponReloaded> (OnWeaponReloaded);
        EventManager.Instance.AddListener<OnPlayerReceiveAmmoDrop> (OnPlayerReceiveAmmoDropSuccess);
        EventManager.Instance.AddListener<OnShowUpReadyEnd>(HandleOnShowUpReadyEnd);
    }

    private void OnWeaponReloaded (Event_WeaponReloaded eventParam)
    {
        // The count drops even while inactive or after every item is used, so the ratio is still
        // accurate when the rule is reactivated.
        if (!(eventParam.weapon is Weapon_M4A1))// Không đếm súng M4!
        {
            currentBackPackAmmo--;
        }

        if (!IsActive) {
            return;
        }

        if (IsDropAllItems()) {
            return;
        }

        // Tính ammo currentl lúc bắn va chạm
        // Nếu % ammo currentl  < _ammoPercentToDrop như quy định => add item to bucket

        float currentAmmoRate = (float)currentBackPackAmmo / (float)maxBackPackAmmo;
        // Example: with a maximum of 10, a current value of 6 gives 0.6 and returns, while 5 gives
        // 0.5 and queues the drop.
        if (currentAmmoRate > _ammoPercentToDrop) {
            return;
        }

        // Targets the first enemy after those already born: with 12 born it tries index 13, then
        // 14 if 13 is taken. Only Fail retries, so a full bucket returning CantHandleThis ends the
        // loop.
        int totalZombies = _currentWave.GetTotalZombieBorned ();
        ReturnResult addToBucketResult = ReturnResult.Fail;
        while (addToBucketResult == ReturnResult.Fail) {
            totalZombies += 1;
            addToBucketResult = DroppingItemManager.Instance.AddDropItemToWaitingBucket (totalZombies, _informations [currentItemIndex]);
        }

        // Stays off until an ammo drop is received or the player revives, so one dip queues only
        // one item.
        IsActive = false;
    }

    private bool IsDropAllItems ()
    {
        return currentItemIndex >= _informations.Count;
    }

    protected override void DebugAllItems ()
    {
        for (int i = 0; i < _informations.Count; i++) {
            HA_DebugHelper.LogFormat ("=========DropItemLogicAmmo========Item: {0} - Chance: {1} - Amount: {2} - _ammoPercentToDrop: {3}", _informations [i]._type.ToString (), _informations [i]._chance, _informations [i]._amounts, _ammoPercentToDrop);
        }
    }

    protected override void OnReviveSuccess (OnReviveSuccess eventParam)
    {
        IsActive = true;
    }

    /* ========================================== EVENT ==============================================*/
	// Tính số ammo hiện tại trong backpack và saving wave_start
    private void HandleOnShowUpReadyEnd(OnShowUpReadyEnd eventParam)
    {
        CalculateCurrentBackPackAmmo ();

        // Must follow the recount so that the maximum equals the ammo held when the wave is ready.
        maxBackPackAmmo = currentBackPackAmmo;
    }

    /// <summary>
    /// Recounts the current ammo but keeps the wave-start maximum, so later reloads are measured
    /// against the same base.
    /// </summary>
    private void OnPlayerReceiveAmmoDropSuccess (OnPlayerReceiveAmmoDrop eventParam)
    {
        CalculateCurrentBackPackAmmo ();

        IsActive = true;

        currentItemIndex += 1;
    }

    /// <summary>
    /// Adds up each active gun's RestClip and skips the M4A1, matching the reload counting. It is
    /// virtual so a subclass can count differently.
    /// </summary>
    protected virtual void CalculateCurrentBackPackAmmo ()
    {
        currentBackPackAmmo = 0;

        GameObject[] activeGuns = PlayerEquipmentContainer.Instance.activeGuns;

        for (int i = 0; i < activeGuns.Length; i++) {
			
            BaseWeapon weapon = activeGuns [i].GetComponent<BaseWeapon> ();

            if (weapon is Weapon_M4A1) {// Không đếm súng M4
                continue;
            }

            currentBackPackAmmo += weapon.RestClip;
        }
    }
    #endregion
}
