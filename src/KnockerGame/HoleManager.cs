/*
 * Builds the board: spawns one hole at each configured position, gives each hole its own band of
 * ten sorting and mask orders, shuffles the holes and gives them staggered start delays, then
 * publishes itself as Instance.
 */
using DG.Tweening;
using UnityEngine;

namespace KnockerGame
{
	public class HoleManager : MonoBehaviour
	{
		public GameObject holePrefab;
		public Transform[] holePositions;
		private HoleScript[] holes;

		[Header("Use Common Settings")]
		public bool useCommonSettings;
		public bool useHitAnim;

		[Header("Common Settings for enemies")]
		public float minIntervalUpdown = 1.5f;

		public float maxIntervalUpdown = 2f;

		public float upY = 0.2f;

		public float downY = -1.6f;

		[Header("Common Settings for Hole Configs")]
		public float maxIntervalEnemyDelayAppearing = 1;

		public float minIntervalEnemyDelayAppearing = 1;

		public Vector2 smallIntervalHoleStartTime;

		public Vector2 bigIntervalHoleStartTime;

		private static HoleManager instance;

		public static HoleManager Instance
		{
			get
			{
				return instance;
			}

			set
			{
				instance = value;
			}
		}


		void Awake()
		{
			foreach (Transform holePosition in holePositions)
			{
				GameObject go = SpawnerManager.Instance.Instantiate(holePrefab);
				go.transform.position = holePosition.position;
				go.transform.parent = transform;
			}

			// Holes are collected from the children after spawning, so the array includes the new
			// holes and any that were already children.
			if (holes == null || holes.Length == 0)
			{
				holes = GetComponentsInChildren<HoleScript>();
			}

			for (int i = 0; i < holes.Length; i++)
			{
				// Example: i=0 gives masks 10 to 12 with group 11, and i=1 gives 20 to 22 with
				// group 21, so the bands never overlap.
				holes[i].sortingGroupOrder = 10 * (i + 1) + 1;
				holes[i].maxMaskOrder = 10 * (i + 1) + 2;
				holes[i].minMaskOrder = 10 * (i + 1);
			}

			// The orders are assigned before the shuffle, so which holes get the short or long
			// start delays does not follow their position.
			holes.Shuffle();

			for (int i = 0; i < holes.Length; i++)
			{
				float random = Random.Range(smallIntervalHoleStartTime.x, smallIntervalHoleStartTime.y);

				// The second half uses the big interval (integer division); e.g. with 5 holes,
				// indices 2 to 4.
				if (i >= holes.Length / 2)
				{
					random = Random.Range(bigIntervalHoleStartTime.x, bigIntervalHoleStartTime.y);
				}

				holes[i].intervalDelayTimeStart = random;
			}

			// Instance is set only after every hole is configured.
			Instance = this;

		}
	}
}
