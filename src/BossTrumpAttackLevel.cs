/*
 * Settings of one attack level: its duration and its rate.
 */
using System;

[Serializable]
public class BossTrumpAttackLevel
{
    public float attackDuration;
    public float attackRate;
}
