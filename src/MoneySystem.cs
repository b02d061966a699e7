/// <summary>
/// Holds the player's gold and ruby balances through PlayerPrefsManager and is reached through the
/// lazily created Instance. Adding passes amounts straight to storage, and AddOpCoin adds only the
/// parts of a bundle that are above zero. Each withdraw method reads the balance first and reports
/// STATUS_NOT_ENOUGH, leaving storage untouched, when the request exceeds it; otherwise it stores
/// the negated amount and reports STATUS_SUCCESS, calling the callback only if one is given. For
/// example, with 50 gold, withdrawing 60 fails and withdrawing 50 leaves 0. WithdrawOpCoin checks
/// both currencies before deducting either, so a bundle is taken whole or not at all.
/// </summary>
public class MoneySystem
{
	public const int STATUS_SUCCESS = 0;
	public const int STATUS_NOT_ENOUGH = 1;
	public const int STATUS_FAILED = 2;

	static MoneySystem instance;

	public MoneySystem ()
	{
	}

	public static MoneySystem Instance {
		get {
			if (instance == null) {
				instance = new MoneySystem ();
			}
			return instance;
		}
	}

	public void AddGolds (int amounts)
	{
		PlayerPrefsManager.AddGolds (amounts);
	}

	public void AddRubys (int amounts)
	{
		PlayerPrefsManager.AddRubys (amounts);
	}

	public void AddOpCoin (OpCoin opCoin)
	{
		if (opCoin == null)
			return;

		if (opCoin.gold > 0) {
			PlayerPrefsManager.AddGolds (opCoin.gold);
		}
		if (opCoin.ruby > 0) {
			PlayerPrefsManager.AddRubys (opCoin.ruby);
		}
	}

	public int GetCurrentGolds ()
	{
		return PlayerPrefsManager.GetGolds ();
	}

	public int GetCurrentRubys ()
	{
		return PlayerPrefsManager.GetRubys ();
	}

	public void WithdrawGolds (int amount, System.Action<Response> OnWithdrawCompleted)
	{
		int totalGolds = GetCurrentGolds ();
		if (amount > totalGolds) {
			if (OnWithdrawCompleted != null) {
				OnWithdrawCompleted (new Response (STATUS_NOT_ENOUGH, string.Empty));
			}
		} else {
			PlayerPrefsManager.AddGolds (-amount);

			if (OnWithdrawCompleted != null) {
				OnWithdrawCompleted (new Response (STATUS_SUCCESS, string.Empty));
			}
		}
	}

	public void WithdrawRubys (int amount, System.Action<Response> OnWithdrawCompleted)
	{
		int totalRubys = GetCurrentRubys ();
		if (amount > totalRubys) {
			if (OnWithdrawCompleted != null) {
				OnWithdrawCompleted (new Response (STATUS_NOT_ENOUGH, string.Empty));
			}
		} else {
			PlayerPrefsManager.AddRubys (-amount);

			if (OnWithdrawCompleted != null) {
				OnWithdrawCompleted (new Response (STATUS_SUCCESS, string.Empty));
			}
		}
	}

	public void WithdrawOpCoin (OpCoin opCoin, System.Action<Response> OnWithdrawCompleted)
	{
		int totalGolds = GetCurrentGolds ();
		int totalRubys = GetCurrentRubys ();
		if (opCoin.gold > totalGolds || opCoin.ruby > totalRubys) {
			if (OnWithdrawCompleted != null) {
				OnWithdrawCompleted (new Response (STATUS_NOT_ENOUGH, string.Empty));
			}
		} else {
			PlayerPrefsManager.AddGolds (-opCoin.gold);
			PlayerPrefsManager.AddRubys (-opCoin.ruby);
			if (OnWithdrawCompleted != null) {
				OnWithdrawCompleted (new Response (STATUS_SUCCESS, string.Empty));	
			}
		}
	}

}
