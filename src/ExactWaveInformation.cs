/*
 * Serializable wave, sub-wave and spawn offset for exact-wave drops.
 */
using System;
using UnityEngine;

[Serializable]
public class ExactWaveInformation
{
    public int wave;
    public int subWave;
    public int afterHowManyZombieSpawned;
}
