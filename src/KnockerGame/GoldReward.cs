/*
 * Gold reward: it sets its id to GOLD on Start and records Golds after the base save.
 */
using UnityEngine;

namespace KnockerGame
{
    public class GoldReward : Reward
    {
		public int Golds;

		private void Start()
		{
			rewardId = REWARD_ID.GOLD;
		}

		public override void Save ()
		{
			base.Save ();
			RewardManager.SetRewardValue (Golds);
		}
    }
}
