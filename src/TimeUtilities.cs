/*
 * Returns whole seconds on the local clock since a fixed reference date, as an int; for example,
 * one day after that date it gives 86400.
 */
using System;
using UnityEngine;

public class TimeUtilities
{
    public static int GetTotalSeconds2017()
    {
        DateTime now = DateTime.Now;
        DateTime referenceDate = new DateTime(2017, 9, 1);
        TimeSpan elapsed = now.Subtract(referenceDate);
        return (int)elapsed.TotalSeconds;
    }
}
