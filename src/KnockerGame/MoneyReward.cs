/*
 * Reward holding gold and ruby amounts, with no behaviour of its own.
 */
using UnityEngine;

namespace KnockerGame
{
	public class MoneyReward : Reward
	{
		public int Golds;

		public int Rubys;

	}
}
