/*
 * Serializable data records: a daily bonus image with its reward, and an invite result.
 */
using System;
using UnityEngine;

[Serializable]
public class DailyBonus
{
    public Sprite image;
    public OpCoin reward;
}

[Serializable]
public class InviteFBResult
{
    public string to;
    public string callback_id;
    public string request;
}
