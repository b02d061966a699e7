using System.Collections.Generic;
using UnityEngine;

namespace KnockerGame
{
    public class RandomUtilities : MonoBehaviour
    {
        public static List<int> GetIndexList(int num, int listLength, int defaultIndex = -1)
        {
            List<int> indexListLength = new List<int>(listLength);
            List<int> results = new List<int>(num);
            for (int i = 0; i < listLength; i++)
            {
                indexListLength.Add(i);
            }

            for (int a = 0; a < num; a++)
            {
                int random = Random.Range(0, indexListLength.Count);
                if (a == 0 && defaultIndex != -1)
                {
                    if (random >= 0 && random < indexListLength.Count)
                    {
                        random = defaultIndex;
                    }
                }
                results.Add(indexListLength[random]);
                indexListLength.Remove(indexListLength[random]);

                if (indexListLength.Count == 0)
                {
                    indexListLength = new List<int>(results);
                }
            }

            return results;
        }
    }
}
