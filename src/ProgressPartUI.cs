/*
 * Shows progress as a count of active parts, turning on the first parts in array order.
 */
using UnityEngine;

public class ProgressPartUI : MonoBehaviour {

	[Header("[UI Parts, must arrange with order from small to big, off -> on]")]
	public GameObject[] parts;
	public bool IsReverse = false;
	private int _partsCount;
	private bool IsInited = true;
	/// <summary>
	/// Starts above any possible count, so the first SetProgress call always applies.
	/// </summary>
	private int _lastPartMustEnableNumbers = int.MaxValue;

	void Awake()
	{
		_partsCount = parts.Length;
		if (_partsCount <= 0)
		{
			IsInited = false;
			Debug.Log("Progress parts UI is need atleast 1 part to continue");
			return;
		}
	}

	public void SetProgress(float current, float max)
	{
		if (!IsInited)
		{
			return;
		}

		var state = current / max;

		// With 4 parts and 3 of 10, 4 x 0.3 = 1.2 rounds to 1 part; values above max are capped at
		// all parts.
		var partsToEnable = Mathf.Min(Mathf.RoundToInt(_partsCount * state), _partsCount);

		if (_lastPartMustEnableNumbers == partsToEnable)
		{
			return;
		}
		else
		{
			_lastPartMustEnableNumbers = partsToEnable;
		}

		SetActiveParts(false, _partsCount);
		SetActiveParts(true, partsToEnable);
	}

	private void SetActiveParts(bool enable, int partsNumber)
	{
		for (var i = 0; i < partsNumber; i++)
		{
			parts[i].SetActive(enable);
		}
	}
}
