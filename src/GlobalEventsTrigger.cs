/// <summary>
/// Static helpers that raise each game event through EventManager.Instance. Each method builds a
/// fresh parameter object from its arguments and calls TriggerEvent with it, so listeners
/// registered for that exact type run before the method returns. Callers need no reference to the
/// listeners. Regions group the events by menus, settings, game play, player, drops and waves.
/// </summary>
public static class GlobalEventsTrigger
{
    #region Menus

    public static void TriggerOnMenuOpened(Menu menu)
    {
        EventManager.Instance.TriggerEvent(new Event_MenuOpened { menu = menu });
    }

    public static void TriggerOnDialogOpened(Dialog dialog)
    {
        // Dialog<T>.OnDialogBecameVisible calls this, so every singleton dialog announces itself
        // when it is shown.
        EventManager.Instance.TriggerEvent(new Event_DialogOpened { dialog = dialog });
    }

    public static void TriggerEventOnMainMenuVisible()
    {
        EventManager.Instance.TriggerEvent(new OnMainMenuVisible());
    }

    public static void TriggerEventOnWatchCinemaComplete()
    {
        // GameQuestManager counts each of these toward WatchCinema quests.
        EventManager.Instance.TriggerEvent(new OnWatchCinemaComplete());
    }

    #endregion

    #region Settings

    public static void OnMusicVolumeChangedTrigger(float volume)
    {
        EventManager.Instance.TriggerEvent(new OnMusicVolumeChange { currentVolume = volume });
    }

    public static void OnSoundVolumeChangedTrigger(float volume)
    {
        EventManager.Instance.TriggerEvent(new OnSoundVolumeChange { currentVolume = volume });
    }

    #endregion

    #region Game play

    public static void TriggerEventOnGamePlayStart()
    {
        EventManager.Instance.TriggerEvent(new OnGamePlayStart());
    }

    public static void TriggerEventOnGamePlayEnding()
    {
        EventManager.Instance.TriggerEvent(new OnGamePlayEnding());
    }

    public static void TriggerEventOnGameShowUpReadyEnd()
    {
        EventManager.Instance.TriggerEvent(new OnShowUpReadyEnd());
    }

    public static void TriggerEventOnReviveSuccess()
    {
        // GameQuestManager counts this as one Revive step.
        EventManager.Instance.TriggerEvent(new OnReviveSuccess());
    }

    public static void TriggerEventOnPlayerCompleteStage(bool isHurt)
    {
        // When isHurt is false, GameQuestManager also advances the without-hurt quests; when it is
        // true, only the plain level count advances.
        EventManager.Instance.TriggerEvent(new OnPlayerCompleteStageLevel { IsHurt = isHurt });
    }

    public static void TriggerEventOnMiniGameRatFightEnd()
    {
        // GameQuestManager counts this toward PlayMiniGame.
        EventManager.Instance.TriggerEvent(new OnMiniGameRatFightEnd());
    }

    public static void TriggerEventOnUpgradeSuccess(int currentLevel, BaseInfor baseInfor)
    {
        // GameQuestManager counts one UpgradeEquipments step and reads neither currentLevel nor
        // baseInfor.
        EventManager.Instance.TriggerEvent(new OnUpgradeSuccess { currentLevel = currentLevel, baseInfor = baseInfor });
    }

    #endregion

    #region Player

    public static void TriggerEventOnPlayerHealthChange(float maxHealth, float currentHealth, float changeValue)
    {
        // Both totals and changeValue are sent, so a listener can update a bar and show the change
        // without keeping earlier values.
        EventManager.Instance.TriggerEvent(new OnPlayerHealthChange
        {
            maxHealth = maxHealth,
            currentHealth = currentHealth,
            changeValue = changeValue
        });
    }

    public static void TriggerEventOnPlayerShieldChange(float maxShield, float currentShield, float changeValue)
    {
        EventManager.Instance.TriggerEvent(new OnPlayerShieldChange
        {
            maxShield = maxShield,
            currentShield = currentShield,
            changeValue = changeValue
        });
    }

    public static void TriggerEventOnPlayerDead()
    {
        EventManager.Instance.TriggerEvent(new OnPlayerDead());
    }

    public static void OnSwitchGunTrigger(BaseWeapon weapon)
    {
        EventManager.Instance.TriggerEvent(new Event_WeaponSwitching { weapon = weapon });
    }

    #endregion

    #region Dropping items

    public static void TriggerEventOnPlayerReceiveHPDrop()
    {
        // Each of these four drop events adds one to the matching Collect quest type in
        // GameQuestManager.
        EventManager.Instance.TriggerEvent(new OnPlayerReceiveHPDrop());
    }

    public static void TriggerEventOnPlayerReceiveAmmoDrop()
    {
        EventManager.Instance.TriggerEvent(new OnPlayerReceiveAmmoDrop());
    }

    public static void TriggerEventOnReceiveGoldDrop()
    {
        EventManager.Instance.TriggerEvent(new OnReceiveGoldDrop());
    }

    public static void TriggerEventOnReceiveRubyDrop()
    {
        EventManager.Instance.TriggerEvent(new OnReceiveRubyDrop());
    }

    #endregion

    #region Waves and enemies

    public static void TriggerEventOnWaveChanged(float newProgress, float minIntervalWaves)
    {
        EventManager.Instance.TriggerEvent(new OnWaveProgressChanged
        {
            newProgress = newProgress,
            minIntervalWaves = minIntervalWaves
        });
    }

    public static void TriggerEventOnSubwaveChange(int currentSubWaveIndex, SubWave subWave)
    {
        EventManager.Instance.TriggerEvent(new OnSubWaveChange
        {
            currentSubWaveIndex = currentSubWaveIndex,
            subWave = subWave
        });
    }

    public static void TriggerEventOnWaveRootSpawnEnemy(int totalZombieSpawned, BaseEnemy enemy)
    {
        EventManager.Instance.TriggerEvent(new OnWaveRootSpawnEnemy
        {
            _enemy = enemy,
            _totalZombieSpawned = totalZombieSpawned
        });
    }

    public static void OnZombieSpawnTrigger(BaseEnemy enemy)
    {
        // This is a separate type from OnWaveRootSpawnEnemy, so listeners of one never receive the
        // other.
        EventManager.Instance.TriggerEvent(new EnemySpawn { enemy = enemy });
    }

    public static void TriggerEventBossHealthChange(float maxHealth, float currentHealth)
    {
        // The current value is stored in the event's currentHeath field.
        EventManager.Instance.TriggerEvent(new OnBossHealthChange
        {
            maxHealth = maxHealth,
            currentHeath = currentHealth
        });
    }

    #endregion
}
