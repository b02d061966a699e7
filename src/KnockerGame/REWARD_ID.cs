/*
 * Integer ids for reward kinds: NONE is 0, currencies and health take 1 to 3, and weapons take 4
 * to 10.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace KnockerGame
{
	public class REWARD_ID
	{
		public const int NONE = 0;
		public const int GOLD = 1;
		public const int RUBY = 2;
		public const int HEATH = 3;

		public const int AK47 = 4;
		public const int FLAMEGUN = 5;
		public const int BLADEGUN = 6;
		public const int SHOTGUN = 7;
		public const int CHAINSAW = 8;
		public const int ROCKET = 9;
		public const int MINIGUN = 10;
	}
}
