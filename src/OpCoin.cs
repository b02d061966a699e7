using System;

/// <summary>
/// An amount of money in both currencies: a price, a reward or a bundle.
/// </summary>
[Serializable]
public class OpCoin
{
    public int gold;
    public int ruby;
}
