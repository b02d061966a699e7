/*
 * Base item-drop rule: Init reads the current level's wave and caches its enemy count, then
 * subscribes to successful revives; subclasses override these hooks. Init must run only once a
 * current wave exists.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract, Serializable]
public class DropItemLogicBase : MonoBehaviour
{
    protected WaveRoot _currentWave;
    protected int _totalZombies;
    protected int currentItemIndex;
    protected bool IsActive = true;

    public virtual void Init()
    {
        _currentWave = GameLevelController.Instance.GetCurrentLevelWave();
        _totalZombies = _currentWave.TotalZombies;
        
        // Without this subscription, overrides of OnReviveSuccess never receive revive events.
        RegisterListener();
    }

    protected virtual void RegisterListener()
    {
        EventManager.Instance.AddListener<OnReviveSuccess>(OnReviveSuccess);
    }

    protected virtual void DebugAllItems()
    {
        
    }
    protected virtual void OnReviveSuccess(OnReviveSuccess eventParam)
    {
        
    }
}
