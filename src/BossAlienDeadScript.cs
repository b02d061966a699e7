/*
 * Plays a three-part death sound each time the object is enabled. A start clip plays on a channel
 * keyed by this component's instance ID. One second later a loop plays on the same channel. Six
 * seconds after that, the loop stops and an end clip plays. Disabling the object stops that loop
 * channel.
 */
using System.Collections;
using UnityEngine;

public class BossAlienDeadScript : MonoBehaviour
{
    public AudioClipExtend soundDeathStart;
    public AudioClipExtend soundDeathLoop;
    public AudioClipExtend soundDeathEnd;

    private void OnEnable()
    {
        StartCoroutine(PlayDeathSound());
    }

    private void OnDisable()
    {
        // Stops the loop channel if the object is disabled before the six-second wait ends,
        // because the coroutine's own stop call may then never be reached.
        SingletonBehaviour<SoundManager>.Instance.StopLoopSound(GetInstanceID());
    }

    private IEnumerator PlayDeathSound()
    {
        var channelId = GetInstanceID();
        SingletonBehaviour<SoundManager>.Instance.PlayChannelSound(channelId, soundDeathStart.clip, soundDeathStart.volumeScale);

        yield return new WaitForSeconds(1f);
        SingletonBehaviour<SoundManager>.Instance.PlayLoopSound(soundDeathLoop.clip, channelId, soundDeathLoop.volumeScale);

        yield return new WaitForSeconds(6f);
        SingletonBehaviour<SoundManager>.Instance.StopLoopSound(channelId);
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundDeathEnd.clip, soundDeathEnd.volumeScale);
    }
}
