/*
 * A serializable tally of enemies and gold, with addition that sums each count into a new Point.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace KnockerGame
{
    [System.Serializable]
    public class Point
    {
        public int enemyNumber;
        public int goldNumber;
        public Point(int enemyNumber, int goldNumber)
        {
            this.enemyNumber = enemyNumber;
            this.goldNumber = goldNumber;
        }
        /// <summary>
        /// Neither operand is changed. For example, (2,5) + (1,3) gives (3,8).
        /// </summary>
        public static Point operator+(Point p1, Point p2)
        {
            return new Point(p1.enemyNumber + p2.enemyNumber, p1.goldNumber + p2.goldNumber);
        }
    }
}
