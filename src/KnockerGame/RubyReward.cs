/*
 * Ruby reward: it sets its id to RUBY on Start and records Rubys after the base save.
 */
using UnityEngine;

namespace KnockerGame
{
	public class RubyReward : Reward
	{
		public int Rubys;

		private void Start()
		{
			rewardId = REWARD_ID.RUBY;
		}

		public override void Save()
		{
			base.Save();
			RewardManager.SetRewardValue(Rubys);
		}
	}
}
