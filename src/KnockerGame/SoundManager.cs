/*
 * Plays a random hit clip as a one-shot on this object's AudioSource; a hostage hit plays a zombie
 * clip and a hostage clip together.
 */
using KnockerGame;
using UnityEngine;

namespace KnockerGame
{
	public class SoundManager : InstanceManager<SoundManager>
	{

		public AudioClip[] zombieHitClips;

		public AudioClip[] hostageHitClips;

		public void PlayZombieHitSound()
		{
			GetComponent<AudioSource>().PlayOneShot(zombieHitClips[Random.Range(0, zombieHitClips.Length)]);
		}

		public void PlayHostageHitSound()
		{
			PlayZombieHitSound();
			GetComponent<AudioSource>().PlayOneShot(hostageHitClips[Random.Range(0, hostageHitClips.Length)]);
		}
	}
}
