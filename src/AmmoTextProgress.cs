/*
 * Shows progress as a whole number, cutting off any fraction, so 12.9 shows as 12.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AmmoTextProgress : AmmoUIProgress
{
	public TextMeshProUGUI ammoText;

	public override void ShowProgress(float progress)
	{
		ammoText.text = ((int)progress).ToString("N0");
	}
}
