/*
 * Health reward: it sets its id to HEATH on Start and records Health after the base save.
 */
using UnityEngine;

namespace KnockerGame
{
	public class HealthReward : Reward
	{
		public int Health;

		private void Start()
		{
			rewardId = REWARD_ID.HEATH;
		}

		public override void Save()
		{
			base.Save();
			RewardManager.SetRewardValue(Health);
		}
	}
}
