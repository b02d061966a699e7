/*
 * Wraps Unity's PlayerPrefs in static typed getters and setters, one pair per key, each getter
 * carrying the value that a fresh install reads. Booleans are stored as the ints 1 and 0, and enum
 * lists as comma-joined member names that GetEnumList parses back. Money additions store the new
 * total before raising their event. Writes go straight to PlayerPrefs, and the class keeps no
 * state of its own beyond the key constants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every value the game keeps on the device. Selected stage and level count from 1; progress is
/// the number of finished stages and of finished levels in the stage after them, so a new player
/// has 0 and 0. Gold and ruby changes raise OnGoldChange and OnRubyChange with the new totals.
/// </summary>
public static class PlayerPrefsManager
{
    #region Keys
    /// <summary>
    /// These strings are the stored names; changing one makes existing saves read back as that
    /// getter's default.
    /// </summary>
    private const string GOLDS_KEY = "golds";
    private const string RUBYS_KEY = "rubys";
    private const string COMPLETED_STAGE_KEY = "completed_stage";
    private const string COMPLETED_LEVEL_KEY = "completed_level";
    private const string SELECTED_STAGE_KEY = "selected_stage";
    private const string SELECTED_LEVEL_KEY = "selected_level";
    private const string PLAYER_EXP_KEY = "player_exp";
    private const string PASS_INTRO_KEY = "pass_intro";
    private const string TUT_CHAIN_INDEX_KEY = "tut_chain_index";
    private const string EQUIPED_WEAPONS_KEY = "equiped_weapons";
    private const string EQUIPED_BONUS_ATTRIBUTES_KEY = "equiped_bonus_attributes";
    private const string EQUIPED_ATTRIBUTES_KEY = "equiped_attributes";
    private const string SOUND_VOLUME_KEY = "sound_volume";
    private const string MUSIC_VOLUME_KEY = "music_volume";
    private const string LAST_X2_TIME_KEY = "last_x2_time";
    private const string LAST_HALLOWEEN_PLAY_KEY = "last_halloween_play";
    private const string CAN_USE_MISSILE_SUPPORT_KEY = "can_use_missile_support";
    private const string FIRST_TIME_USE_MISSILE_SUPPORT_KEY = "first_time_use_missile_support";
    private const string FAST_RELOADING_VALUE_KEY = "fast_reloading_value";
    #endregion

    #region Basic values
    /// <summary>
    /// The key-specific accessors below all read and write through these wrappers.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Only a stored 1 reads as true, and any other int reads as false. A missing key yields
        // defaultValue, turned into 1 or 0 first.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    #endregion

    #region Money
    public static int GetGolds()
    {
        return GetInt(GOLDS_KEY, 0);
    }

    public static void AddGolds(int amounts)
    {
        // A negative amount subtracts, and the sum is stored as it is, e.g. 100 gold plus -30
        // saves 70 and raises the event with change -30 and total 70.
        int total = GetGolds() + amounts;
        SetInt(GOLDS_KEY, total);

        // Raised after the write, so a handler that calls GetGolds already reads the new total.
        EventManager.Instance.TriggerEvent(new OnGoldChange
        {
            changeAmounts = amounts,
            currentTotalGolds = total
        });
    }

    public static int GetRubys()
    {
        return GetInt(RUBYS_KEY, 0);
    }

    public static void AddRubys(int amounts)
    {
        // Same steps as AddGolds, for rubies and OnRubyChange.
        int total = GetRubys() + amounts;
        SetInt(RUBYS_KEY, total);

        EventManager.Instance.TriggerEvent(new OnRubyChange
        {
            changeAmounts = amounts,
            currentTotalRubys = total
        });
    }
    #endregion

    #region Progress
    public static int GetCompletedStage()
    {
        return GetInt(COMPLETED_STAGE_KEY, 0);
    }

    public static void SetCompletedStage(int stage)
    {
        SetInt(COMPLETED_STAGE_KEY, stage);
    }

    public static int GetCompletedLevel()
    {
        return GetInt(COMPLETED_LEVEL_KEY, 0);
    }

    public static void SetCompletedLevel(int level)
    {
        SetInt(COMPLETED_LEVEL_KEY, level);
    }

    public static int GetSelectedStage()
    {
        return GetInt(SELECTED_STAGE_KEY, 1);
    }

    public static void SetSelectedStage(int stage)
    {
        SetInt(SELECTED_STAGE_KEY, stage);
    }

    public static int GetSelectedLevel()
    {
        return GetInt(SELECTED_LEVEL_KEY, 1);
    }

    public static void SetSelectedLevel(int level)
    {
        SetInt(SELECTED_LEVEL_KEY, level);
    }

    public static int GetPlayerExp()
    {
        return GetInt(PLAYER_EXP_KEY, 0);
    }

    public static void AddPlayerExp(int exp)
    {
        // Unlike gold and ruby, an experience change raises no event.
        SetInt(PLAYER_EXP_KEY, GetPlayerExp() + exp);
    }

    public static bool IsPassIntro()
    {
        // The intro counts as not passed until true is saved.
        return GetBool(PASS_INTRO_KEY, false);
    }

    public static void SetPassIntro(bool isPass)
    {
        SetBool(PASS_INTRO_KEY, isPass);
    }

    public static int GetTutChainIndex()
    {
        return GetInt(TUT_CHAIN_INDEX_KEY, 0);
    }

    public static void SetTutChainIndex(int index)
    {
        SetInt(TUT_CHAIN_INDEX_KEY, index);
    }
    #endregion

    #region Equipments
    public static List<WEAPON_TYPE> GetEquipedWeapon()
    {
        // With nothing saved, the empty default splits into no names, giving an empty list.
        return GetEnumList<WEAPON_TYPE>(EQUIPED_WEAPONS_KEY, string.Empty);
    }

    public static void SetEquipedWeapon(List<WEAPON_TYPE> weapons)
    {
        SetEnumList(EQUIPED_WEAPONS_KEY, weapons);
    }

    /// <summary>
    /// Power-ups are the bonus attributes: both names read and write the same list.
    /// </summary>
    public static List<BONUS_ATTRIBUTE_TYPE> GetEquipedPowerUp()
    {
        return GetEnumList<BONUS_ATTRIBUTE_TYPE>(EQUIPED_BONUS_ATTRIBUTES_KEY, string.Empty);
    }

    public static void SetEquipedPowerUp(List<BONUS_ATTRIBUTE_TYPE> powerUps)
    {
        SetEnumList(EQUIPED_BONUS_ATTRIBUTES_KEY, powerUps);
    }

    public static void SetEquipedBonusAttributes(List<BONUS_ATTRIBUTE_TYPE> bonusAttributes)
    {
        SetEnumList(EQUIPED_BONUS_ATTRIBUTES_KEY, bonusAttributes);
    }

    /// <summary>
    /// The player always carries every base attribute until another list is saved.
    /// </summary>
    public static List<ATTRIBUTE_TYPE> GetEquipeAttributes()
    {
        // The default joins every ATTRIBUTE_TYPE name, so with nothing saved the list holds each
        // member once, in declaration order.
        return GetEnumList<ATTRIBUTE_TYPE>(EQUIPED_ATTRIBUTES_KEY, string.Join(",", Enum.GetNames(typeof(ATTRIBUTE_TYPE))));
    }

    public static float GetFastReloadingValue()
    {
        return GetFloat(FAST_RELOADING_VALUE_KEY, 0f);
    }

    public static void SetFastReloadingValue(float value)
    {
        SetFloat(FAST_RELOADING_VALUE_KEY, value);
    }

    public static bool IsCanUseMissileSupport()
    {
        return GetBool(CAN_USE_MISSILE_SUPPORT_KEY, false);
    }

    public static void SetCanUseMissileSupportStatus(bool canUse)
    {
        SetBool(CAN_USE_MISSILE_SUPPORT_KEY, canUse);
    }

    public static bool IsFirstTimeUseMissileSupport()
    {
        // Defaults to true, unlike the other flags, so it stays true until false is saved.
        return GetBool(FIRST_TIME_USE_MISSILE_SUPPORT_KEY, true);
    }

    public static void SetFirstTimeUseMissileSupport(bool isFirstTime)
    {
        SetBool(FIRST_TIME_USE_MISSILE_SUPPORT_KEY, isFirstTime);
    }

    // Enum lists are kept as their names separated by commas, e.g. "M4A1,SHOTGUN".
    private static List<T> GetEnumList<T>(string key, string defaultValue) where T : struct
    {
        var list = new List<T>();
        // Empty pieces are dropped, so "" gives an empty list and "A,,B" gives two names; a name
        // that does not parse is skipped rather than failing the whole list.
        foreach (var name in GetString(key, defaultValue).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            T value;
            // Enum.TryParse is case-sensitive in this overload, and it also accepts a numeric
            // string, even one that matches no member.
            if (Enum.TryParse(name, out value))
            {
                list.Add(value);
            }
        }
        return list;
    }

    private static void SetEnumList<T>(string key, List<T> list)
    {
        // string.Join writes each value through ToString, so members become their names, and an
        // empty list writes "", which GetEnumList reads back as an empty list.
        SetString(key, string.Join(",", list));
    }
    #endregion

    #region Settings
    public static float GetSoundVolume()
    {
        // Both volumes read 1 until a value is saved.
        return GetFloat(SOUND_VOLUME_KEY, 1f);
    }

    public static void SetSoundVolume(float volume)
    {
        SetFloat(SOUND_VOLUME_KEY, volume);
    }

    public static float GetMusicVolume()
    {
        return GetFloat(MUSIC_VOLUME_KEY, 1f);
    }

    public static void SetMusicVolume(float volume)
    {
        SetFloat(MUSIC_VOLUME_KEY, volume);
    }
    #endregion

    #region Times
    public static int GetLastX2Time()
    {
        // These times are stored as plain ints and read 0 when never set; the getters do no
        // conversion.
        return GetInt(LAST_X2_TIME_KEY, 0);
    }

    public static void SetLastX2Time(int time)
    {
        SetInt(LAST_X2_TIME_KEY, time);
    }

    public static int GetLastHalloweenPlay()
    {
        return GetInt(LAST_HALLOWEEN_PLAY_KEY, 0);
    }

    public static void SetLastHalloweenPlay(int time)
    {
        SetInt(LAST_HALLOWEEN_PLAY_KEY, time);
    }
    #endregion
}
