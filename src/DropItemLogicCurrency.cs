/*
 * At Init, scatters every configured currency drop over random enemy indexes in the waiting
 * bucket. Each item retries random slots until the manager accepts it. All items share a single
 * budget of 200 attempts. Placement stops early if the bucket is full or there are too few
 * zombies.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable, DataContract]
public class DropItemLogicCurrency : DropItemLogicBase
{
    [DataMember]
    public List<ItemDropInformation> _informations;

    #region PUBLIC
    public override void Init ()
    {
        base.Init ();

        AddToWaitingDropBucket ();
    }

    #endregion

    #region PRIVATE
    private void AddToWaitingDropBucket ()
    {
        int waveRandom = 0;
        // Shared across all items rather than reset per item, so 200 attempts in total is the
        // ceiling.
        int loop = 200;

        for (int i = 0; i < _informations.Count; i++) {
            
            if (DroppingItemManager.Instance.IsBucketOfDropItemsFull ()) {
                return;
            }

            // Requires at least two zombies per item, so three items need six or more.
            if (_totalZombies < _informations.Count * 2) {
                HA_DebugHelper.LogError ("Total zombie is less than currency drop items!");
                return;
            }

            ReturnResult addToBucketResult = ReturnResult.Fail;

            while (addToBucketResult == ReturnResult.Fail) {
                // Return Fail if it cannot add success!

                if (loop <= 0) {
                    Debug.LogError ("Drop Item Currency Infinity Loop found!");
                    return;
                }

                loop--;

                // Unity's integer Random.Range excludes the maximum, so indexes run from 1 to
                // _totalZombies - 1.
                waveRandom = UnityEngine.Random.Range (1, _totalZombies); // random vị trí drop item từ wave thứ 1 => tổng số zombie trong wave
                addToBucketResult = DroppingItemManager.Instance.AddDropItemToWaitingBucket (waveRandom, _informations [i]);
            }
        }
    }

    protected override void DebugAllItems ()
    {
        for (int i = 0; i < _informations.Count; i++) {
            HA_DebugHelper.LogFormat ("=========DropItemLogicCurrency========Item: {0} - Chance: {1} - Amount: {2}", _informations [i]._type.ToString (), _informations [i]._chance, _informations [i]._amounts);
        }
    }

    #endregion
}
