/*
 * Plays music and sound effects through one persistent manager. Awake adds a looping music source
 * and a one-shot sound source to its own GameObject, applies the saved volumes and listens for
 * volume-change events. Numbered channel sources are added as they are needed. The music volume
 * drives the music source directly. The sound volume drives the one-shot source and mutes every
 * channel at zero, while each channel plays at the volumeScale given by its caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : SingletonBehaviour<SoundManager>
{
    [Header("Music")]
    public AudioClip inGameMusic;

    [Header("Sounds")]
    public AudioClip soundSplash;
    public AudioClip soundLoadingOpenDoor;
    public AudioClip soundLoadingCloseDoor;
    public AudioClip soundWarning;
    public AudioClip soundGameOver;
    public AudioClip soundVictory;
    public AudioClip soundPlayerHurt;
    public AudioClip soundBuySuccess;
    public AudioClip soundUpgradeSuccess;
    public AudioClip soundEquipWeapon;

    private AudioSource musicSource;
    private AudioSource soundSource;
    // One source per channel id, so a new sound on a channel replaces the one playing there
    private readonly Dictionary<int, AudioSource> channels = new Dictionary<int, AudioSource>();

    private float musicVolume;
    private float soundVolume;

    protected override void Awake()
    {
        base.Awake();
        // A duplicate destroyed by base.Awake must not create sources or register listeners, so it
        // stops here.
        if (Instance != this)
            return;

        musicSource = CreateSource();
        musicSource.loop = true;
        soundSource = CreateSource();

        SetMusicVolume(PlayerPrefsManager.GetMusicVolume());
        SetSoundVolume(PlayerPrefsManager.GetSoundVolume());

        EventManager.Instance.AddListener<OnMusicVolumeChange>(OnMusicVolumeChange);
        EventManager.Instance.AddListener<OnSoundVolumeChange>(OnSoundVolumeChange);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnMusicVolumeChange>(OnMusicVolumeChange);
        EventManager.Instance.RemoveListener<OnSoundVolumeChange>(OnSoundVolumeChange);
    }

    private AudioSource CreateSource()
    {
        var source = gameObject.AddComponent<AudioSource>();
        // Play on awake is off, so new sources stay silent until a clip is assigned and played.
        source.playOnAwake = false;
        return source;
    }

    #region Volume

    private void OnMusicVolumeChange(OnMusicVolumeChange eventParam)
    {
        SetMusicVolume(eventParam.currentVolume);
    }

    private void OnSoundVolumeChange(OnSoundVolumeChange eventParam)
    {
        SetSoundVolume(eventParam.currentVolume);
    }

    private void SetMusicVolume(float volume)
    {
        musicVolume = volume;
        musicSource.volume = musicVolume;
        // Zero or less also mutes, so a saved 0 keeps the music silent even though PlayInGameMusic
        // still calls Play.
        musicSource.mute = musicVolume <= 0f;
    }

    private void SetSoundVolume(float volume)
    {
        soundVolume = volume;
        soundSource.volume = soundVolume;
        soundSource.mute = soundVolume <= 0f;
        // Channels are only muted or unmuted here; their volume stays at the volumeScale they
        // started with, so the sound setting does not scale them.
        foreach (var source in channels.Values)
        {
            source.mute = soundVolume <= 0f;
        }
    }

    #endregion

    #region Music

    public void PlayInGameMusic()
    {
        musicSource.clip = inGameMusic;
        musicSource.Play();
    }

    public void PauseMusic()
    {
        musicSource.Pause();
    }

    public void ResumeMusic()
    {
        musicSource.UnPause();
    }

    #endregion

    #region Sounds

    public void PlaySound(AudioClip clip, float volumeScale = 1f)
    {
        // At zero sound volume, one-shots are skipped entirely rather than played muted.
        if (soundVolume <= 0f)
            return;
        // PlayOneShot layers clips on the single source so overlapping effects do not cut each
        // other off; the loudness is volumeScale times the source volume, e.g. 0.5 × 0.8 = 0.4.
        soundSource.PlayOneShot(clip, volumeScale);
    }

    public void PlayChannelSound(int channelId, AudioClip clip, float volumeScale)
    {
        PlayOnChannel(channelId, clip, volumeScale, false);
    }

    /// <summary>
    /// The argument order is clip, then channel, the reverse of PlayChannelSound.
    /// </summary>
    public void PlayLoopSound(AudioClip clip, int channelId, float volumeScale)
    {
        PlayOnChannel(channelId, clip, volumeScale, true);
    }

    /// <summary>
    /// An unknown channel id does nothing; otherwise the source is removed, so the next use of that
    /// id creates a fresh one. Channels started by PlayChannelSound also stay until this is called
    /// with their id.
    /// </summary>
    public void StopLoopSound(int channelId)
    {
        AudioSource source;
        if (!channels.TryGetValue(channelId, out source))
            return;
        source.Stop();
        channels.Remove(channelId);
        Destroy(source);
    }

    /// <summary>
    /// Reuses the channel's source or adds one. Play restarts it from the beginning, cutting off
    /// the clip that was on that channel, and mute follows the current sound volume, so a channel
    /// started while sound is off stays silent.
    /// </summary>
    private void PlayOnChannel(int channelId, AudioClip clip, float volumeScale, bool loop)
    {
        AudioSource source;
        if (!channels.TryGetValue(channelId, out source))
        {
            source = CreateSource();
            channels[channelId] = source;
        }
        source.clip = clip;
        source.loop = loop;
        source.volume = volumeScale;
        source.mute = soundVolume <= 0f;
        source.Play();
    }

    public void PlaySoundSplash()
    {
        PlaySound(soundSplash);
    }

    public void PlaySoundLoadingOpenDoor()
    {
        PlaySound(soundLoadingOpenDoor);
    }

    public void PlaySoundLoadingCloseDoor()
    {
        PlaySound(soundLoadingCloseDoor);
    }

    public void PlaySoundWarning()
    {
        PlaySound(soundWarning);
    }

    public void PlaySoundGameOver()
    {
        PlaySound(soundGameOver);
    }

    public void PlaySoundVictory()
    {
        PlaySound(soundVictory);
    }

    public void PlaySoundPlayerHurt()
    {
        PlaySound(soundPlayerHurt);
    }

    public void PlaySoundBuySuccess()
    {
        PlaySound(soundBuySuccess);
    }

    public void PlaySoundUpgradeSuccess()
    {
        PlaySound(soundUpgradeSuccess);
    }

    public void PlaySoundEquipWeapon()
    {
        PlaySound(soundEquipWeapon);
    }

    #endregion
}
