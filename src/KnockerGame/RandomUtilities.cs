/*
 * Returns num random indices below listLength, with no repeats while the pool lasts; a
 * defaultIndex other than -1 takes the first slot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace KnockerGame
{
    public class RandomUtilities : MonoBehaviour
    {
        public static List<int> GetIndexList(int num, int listLength, int defaultIndex = -1)
        {
            List<int> indexPool = new List<int>(listLength);
            List<int> results = new List<int>(num);
            for (int i = 0; i < listLength; i++)
            {
                indexPool.Add(i);
            }

            for (int a = 0; a < num; a++)
            {
                int random = Random.Range(0, indexPool.Count);
                if (a == 0 && defaultIndex != -1)
                {
                    if (random >= 0 && random < indexPool.Count)
                    {
                        random = defaultIndex;
                    }
                }
                results.Add(indexPool[random]);
                indexPool.Remove(indexPool[random]);

                if (indexPool.Count == 0)
                {
                    // Once every index has been used, the pool restarts from the results so far;
                    // e.g. num 5 with length 3 gives three distinct indices, then two more drawn
                    // from those.
                    indexPool = new List<int>(results);
                }
            }

            return results;
        }
    }
}
