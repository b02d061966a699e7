/*
 * Plays a death sound sequence on enable: a start clip on the instance-ID channel, a second clip
 * at 1s and an end clip at 3s. Both later clips use PlaySound, so nothing needs stopping on
 * disable.
 */
using System.Collections;
using UnityEngine;

public class BossTrumpDeadScript : MonoBehaviour
{
    public AudioClipExtend soundDeathStart;
    public AudioClipExtend soundDeathLoop;
    public AudioClipExtend soundDeathEnd;

    private void OnEnable()
    {
        StartCoroutine(PlayDeathSound());
    }

    private IEnumerator PlayDeathSound()
    {
        var channelId = GetInstanceID();
        SingletonBehaviour<SoundManager>.Instance.PlayChannelSound(channelId, soundDeathStart.clip, soundDeathStart.volumeScale);

        yield return new WaitForSeconds(1f);
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundDeathLoop.clip, soundDeathLoop.volumeScale);

        yield return new WaitForSeconds(2f);
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundDeathEnd.clip, soundDeathEnd.volumeScale);
    }
}
