/*
 * Plays a staged death sound each time the object is enabled. A start clip plays on a channel
 * keyed by this component's instance ID, and a loop follows after 1s. At 3s the loop stops and the
 * first end clip plays, and the second end clip follows at 3.5s. Disabling the object stops the
 * loop channel.
 */
using System.Collections;
using UnityEngine;

public class BossIronManDeadScript : MonoBehaviour
{
    public AudioClipExtend soundDeathStart;
    public AudioClipExtend soundDeathLoop;
    public AudioClipExtend soundDeathEnd;
    public AudioClipExtend soundDeathEnd02;

    private void OnEnable()
    {
        StartCoroutine(PlayDeathSound());
    }

    private void OnDisable()
    {
        // Stops the loop channel if the object is disabled inside the two-second loop window,
        // where the coroutine's own stop call may not be reached.
        SingletonBehaviour<SoundManager>.Instance.StopLoopSound(GetInstanceID());
    }

    private IEnumerator PlayDeathSound()
    {
        var channelId = GetInstanceID();
        SingletonBehaviour<SoundManager>.Instance.PlayChannelSound(channelId, soundDeathStart.clip, soundDeathStart.volumeScale);

        yield return new WaitForSeconds(1f);
        SingletonBehaviour<SoundManager>.Instance.PlayLoopSound(soundDeathLoop.clip, channelId, soundDeathLoop.volumeScale);

        yield return new WaitForSeconds(2f);
        SingletonBehaviour<SoundManager>.Instance.StopLoopSound(channelId);
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundDeathEnd.clip, soundDeathEnd.volumeScale);

        yield return new WaitForSeconds(0.5f);
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundDeathEnd02.clip, soundDeathEnd02.volumeScale);
    }
}
