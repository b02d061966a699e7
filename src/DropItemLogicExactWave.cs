/*
 * Queues one configured drop at a fixed point in a level. On each sub-wave change, the 1-based
 * wave and subWave settings are compared with the zero-based current indexes. On a match, the item
 * is placed after the zombies already born plus afterHowManyZombieSpawned, and the rule then never
 * fires again.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable, DataContract]
public class DropItemLogicExactWave : DropItemLogicBase
{
    [DataMember]
    public ItemDropInformation information;

    [DataMember]
    public ExactWaveInformation exactWaveInformation;

    /// <summary>
    /// One-shot guard that is set after the item is queued.
    /// </summary>
    private bool IsActived = false;

    #region PUBLIC

    public override void Init ()
    {
        base.Init ();
    }

    protected override void RegisterListener ()
    {
        base.RegisterListener ();

        EventManager.Instance.AddListener<OnSubWaveChange> (OnSubWaveChange);
    }

    protected void OnSubWaveChange (OnSubWaveChange eventParam)
    {
        if (IsActived) {
            return;
        }

        int currentWaveIndex = _currentWave.CurrentWaveIndex;
        int currentSubWaveIndex = eventParam.currentSubWaveIndex;
        int totalEnemiesInCurrentSubWave = eventParam.subWave.zombieNumber.zombieNumber;

        // Example: wave 2 and subWave 3 match the zero-based wave index 1 and sub-wave index 2.
        if (currentWaveIndex != exactWaveInformation.wave - 1) {
            return;
        }

        if (currentSubWaveIndex != exactWaveInformation.subWave - 1) {
            return;
        }

        // Example: with 40 born and afterHowManyZombieSpawned at 5, the first slot tried is 46.
        int index = _currentWave.GetTotalZombieBorned () + exactWaveInformation.afterHowManyZombieSpawned;

        ReturnResult addToBucketResult = ReturnResult.Fail;
        // Moves one index forward each time a slot is already taken. The loop stops on Success or
        // on CantHandleThis from a full bucket.
        while (addToBucketResult == ReturnResult.Fail) {

            index += 1;
            addToBucketResult = DroppingItemManager.Instance.AddDropItemToWaitingBucket (index, information);
        }

        IsActived = true;
    }

    protected override void DebugAllItems ()
    {
        HA_DebugHelper.LogFormat ("=========DropItemLogicExactWave========Item: {0} - Chance: {1} - Amount: {2} - Wave: {3} - Subwave: {4}", information._type.ToString (), information._chance, information._amounts, exactWaveInformation.wave, exactWaveInformation.subWave);
    }

    #endregion

}
