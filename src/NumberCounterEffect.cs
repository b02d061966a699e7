/*
 * Animates a number label counting toward a running total. AddValue adds to the total and either
 * restarts the count from the previously shown value or writes the new total at once. Update
 * advances a timer in unscaled time, so counting continues while the game is paused, until
 * intervalTime passes and the exact total is shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NumberCounterEffect : MonoBehaviour
{
	[Header("Number Counter")]
	public TextMeshProUGUI textCounter;

	public AnimationCurve counterCurve;
	public float intervalTime = 0.5f;
	private string formatValue = "N0";

	private int currentValue;
	private int countNumber;
	private float counterTimer;
	private bool isCounting;

	private void Update()
	{
		if (!isCounting) return;
		counterTimer += Time.unscaledDeltaTime;
		IncreaseScore();
	}

	private void IncreaseScore()
	{
		if (counterTimer > intervalTime)
		{
			textCounter.text = currentValue.ToString(formatValue);
			isCounting = false;
			return;
		}

		// Each frame moves the shown number toward the total by the curve's value at the elapsed
		// fraction of the interval.
		countNumber = Mathf.RoundToInt(Mathf.Lerp(countNumber, currentValue, counterCurve.Evaluate(counterTimer / intervalTime)));
		textCounter.text = countNumber.ToString(formatValue);
	}

	public void AddValue(int amount, float intervalTime = 0.5f, string format = "N0", bool playAnimation = true)
	{
		// A zero or negative interval, or an empty format, keeps the previous setting.
		if (intervalTime > 0) this.intervalTime = intervalTime;
		if (!string.IsNullOrEmpty(format))
			formatValue = format;
		if (playAnimation)
		{
			countNumber = currentValue;
			currentValue += amount;
			counterTimer = 0;
			isCounting = true;
		}
		else
		{
			currentValue += amount;
			textCounter.text = currentValue.ToString(formatValue);
		}
	}
}
