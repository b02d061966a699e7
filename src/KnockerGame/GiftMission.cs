/*
 * Judges a mission by the number of zombies killed once the required playing time has passed; the
 * tiers also map that count to a number of bonus gifts.
 */
using I2.Loc;
using System;
using UnityEngine;

namespace KnockerGame
{
	/// <summary>
	/// One tier: the kill count it needs and the bonus gifts it grants.
	/// </summary>
	[Serializable]
	public class ZombieGifts
	{
		public int zombieLimit;
		public int bonusGifts;
	}

	public class GiftMission : Mission
	{
		[Header("limits")]
		public ZombieGifts[] zombieGifts;

		/// <summary>
		/// Only the first tier decides success or failure.
		/// </summary>
		public override MISSION_STATE GetState()
		{
			if (GameManager.Instance == null || InstanceManager<ScoreManager>.Instance == null || zombieGifts.Length == 0)
			{
				return MISSION_STATE.UNKNOWN;
			}

			if (GameManager.Instance.PlayingTime < requiredTime)
			{
				return MISSION_STATE.TRYING;
			}

			if (InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber < zombieGifts[0].zombieLimit)
			{
				return MISSION_STATE.FAILED;
			}

			if (InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber >= zombieGifts[0].zombieLimit)
			{
				return MISSION_STATE.SUCCESS;
			}

			return MISSION_STATE.UNKNOWN;
		}

		public int GetBonusGiftNumber()
		{
			int zombieDied = InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber;
			int bonusGifts = 0;
			// Keeps the bonus of the last tier whose limit is met; e.g. with limits 10 and 20, 15
			// kills gives the first tier's bonus, and below every limit the result is 0.
			for (int i = 0; i < zombieGifts.Length; i++)
			{
				if (zombieDied >= zombieGifts[i].zombieLimit)
				{
					bonusGifts = zombieGifts[i].bonusGifts;
				}
			}

			return bonusGifts;
		}
	}
}
