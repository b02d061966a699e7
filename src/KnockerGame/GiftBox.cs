/*
 * Controls one gift box's DragonBones armature through named vibrate, open and close animations,
 * and hosts a Reward parented under rewardParent. On enable the armature is held still for
 * intervalDelayVibrating seconds, then loops the light vibrate animation. OpenGiftYes plays the
 * light open animation, waits for its full length, loops the opened state and tells the reward to
 * grant the gift. OpenGiftNo plays the normal open and reveals the reward halfway through. When
 * the reward reports it has finished disappearing, the box plays its close animation and then
 * returns to the normal vibrate loop.
 */
using DG.Tweening;
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using KnockerGame;

namespace KnockerGame
{
	public class GiftBox : MonoBehaviour
	{
		public Button btnGift;
		private Reward reward;

		public Transform rewardParent;

		private UnityArmatureComponent dragonBoneData;

		/// <summary>
		/// Setting the reward subscribes to its disappearing event, so each assignment adds a
		/// subscription. When rewardParent is set, the reward is reparented with zero local
		/// position and unit scale.
		/// </summary>
		public Reward Reward
		{
			get
			{
				return reward;
			}
			set
			{
				reward = value;
				reward.OnDisappearingFinished += OnRewardDisappearingFinished;
				if (rewardParent != null)
				{
					reward.transform.parent = rewardParent;
					reward.transform.localPosition = Vector3.zero;
					reward.transform.localScale = Vector3.one;
				}
			}
		}

		private void OnRewardDisappearingFinished(Reward obj)
		{
			StartCoroutine(_OnRewardDisappearingFinished());
		}

		private IEnumerator _OnRewardDisappearingFinished()
		{
			PlayLightCloseAnim();
			// Waits for the whole close clip, so the vibrate loop starts only after the close has
			// finished.
			float interval = dragonBoneData.animation.GetState("Close_EffectLight_STEP4").totalTime;
			yield return new WaitForSeconds(interval);
			PlayNormalVibrateLoop();
		}

		public GameObject lightBrightObj;

		public float intervalDelayVibrating;

		private void Awake()
		{
			dragonBoneData = GetComponent<UnityArmatureComponent>();
		}

		private void OnEnable()
		{
			StartCoroutine(_OnEnable());
		}

		private IEnumerator _OnEnable()
		{
			yield return new WaitForEndOfFrame();
			// A timeScale of 0 freezes the armature during the delay, which staggers boxes that
			// use different intervalDelayVibrating values.
			dragonBoneData.timeScale = 0;
			yield return new WaitForSeconds(intervalDelayVibrating);
			dragonBoneData.timeScale = 1;
			PlayLightVibrateLoop();
		}



		public void PlayNormalVibrateLoop()
		{
			// A playTimes of -1 takes the count stored in the animation data, while the open and
			// close clips pass 1 to play once. SameLayerAndGroup fades out whatever is playing on
			// the same layer and group.
			dragonBoneData.animation.FadeIn("Vibrate_Normal_STEP1", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}

		public void PlayLightVibrateLoop()
		{
			dragonBoneData.animation.FadeIn("Vibrate_EffectLight_STEP1", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}

		public void PlayNormalOpenAnim()
		{
			dragonBoneData.animation.FadeIn("Open_Normal_STEP2", -1, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}

		public void PlayLightOpenAnim()
		{
			dragonBoneData.animation.FadeIn("Open_EffectLight_STEP2", -1, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}

		public void PlayLightOpenedLoop()
		{
			dragonBoneData.animation.FadeIn("Open_EffectLight_Forever_STEP3", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}

		public void PlayNormalOpenedLoop()
		{
			dragonBoneData.animation.FadeIn("Open_Normal_Forever_STEP3", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}

		public void PlayLightCloseAnim()
		{
			dragonBoneData.animation.FadeIn("Close_EffectLight_STEP4", -1, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}

		public void PlayNormalCloseAnim()
		{
			dragonBoneData.animation.FadeIn("Close_Normal_STEP4", -1, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}

		public void OpenGiftYes()
		{
			StartCoroutine(_OpenGiftYes());
		}

		private IEnumerator _OpenGiftYes()
		{
			PlayLightOpenAnim();
			float interval = dragonBoneData.animation.GetState("Open_EffectLight_STEP2").totalTime;
			yield return new WaitForSeconds(interval);
			PlayLightOpenedLoop();

			if (Reward != null)
			{
				Reward.OpenToGetGift();
			}

			if (lightBrightObj.activeInHierarchy)
			{
				lightBrightObj.SetActive(false);
			}

		}

		public void OpenGiftNo()
		{
			StartCoroutine(_OpenGiftNo());
		}

		private IEnumerator _OpenGiftNo()
		{
			PlayNormalOpenAnim();
			float interval = dragonBoneData.animation.GetState("Open_Normal_STEP2").totalTime;
			// The reward appears and the opened loop starts halfway through the open clip, not
			// after it ends.
			yield return new WaitForSeconds(interval * 0.5f);
			if (Reward != null)
			{
				Reward.OpenToShowGift();
			}

			PlayNormalOpenedLoop();
		}
	}
}
