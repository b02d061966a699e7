/*
 * Pays out bonusGold by spawning coinItemNumbers flying coins instead of using the base
 * use-then-destroy flow. SetItemValue stores the amount. Execute waits one frame and then splits
 * the amount evenly across the coins. Each coin that reaches the UI credits its share. The first
 * coin to arrive also carries the remainder, so the coins add up exactly to bonusGold.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Giving player gold bonus from random percent amount based on some specific enemy droppings.
/// </summary>
public class GoldDroppingItem : DroppingItem
{

    // The number of gold given in percent of player's gold.
    [Header ("GoldDroppingItem")]
	public GameObject coinItemPrefab;
    public int bonusGold;
    private int goldPerCoin;
    private int goldRemainder;
	public int coinItemNumbers = 3;

	void Awake ()
	{
        droppingItem = DROPPING_ITEM.GOLD;
	}

	public override void Use ()
	{
	}

    public override void SetItemValue (float value)
    {
        base.SetItemValue (value);

        bonusGold = (int)value;
    }

    protected override IEnumerator Execute ()
    {
        yield return new WaitForEndOfFrame ();

		CreateCoinItems (coinItemNumbers);		
    }

	private void CreateCoinItems (int amount)
	{
		// Example: 10 gold over 3 coins gives 3 per coin with a remainder of 1.
		goldPerCoin = bonusGold / amount;
		goldRemainder = bonusGold % amount;
		for (int i = 0; i < amount; i++) {
			CreateCoinItem ();
		}
	}

	private void CreateCoinItem ()
	{
		var item = SpawnerManager.Instance.Instantiate (coinItemPrefab);
		item.transform.position = this.gameObject.transform.position;

		item.GetComponent <CoinItemFly> ().Active (OnCoinItemFinishMoveToUI);
	}

	/// <summary>
	/// The first arrival credits 3 + 1 = 4 and clears the remainder, and the others credit 3 each,
	/// giving 10 in total.
	/// </summary>
	private void OnCoinItemFinishMoveToUI ()
	{
        Finder.Instance.gamePlayerManager.AddGoldAndRuby (goldPerCoin + goldRemainder, 0);
        goldRemainder = 0;
	}
}
