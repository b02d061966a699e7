/*
 * Serializable drop entry: item type, drop chance and amount.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemDropInformation
{
    public DROPPING_ITEM _type;
    public float _chance;
    public int _amounts;
}
