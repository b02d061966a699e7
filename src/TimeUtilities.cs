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
        DateTime d1 = DateTime.Now;
        DateTime d2 = new DateTime(2017, 9, 1);
        TimeSpan dsp = d1.Subtract(d2);
        int total = ((int)dsp.TotalSeconds);
        return total;
    }
}
