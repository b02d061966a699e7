/*
 * Shows ammo as a fill image snapped to whole segments, and can also show the clip count as text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AmmoPercentProgress : AmmoUIProgress
{
	public Image ammoClipImage;
	public TextMeshProUGUI txtAmmo;
	public int ammoSegment = 10;

	private float percentSegment;


	protected void Awake()
	{
		percentSegment = 1f / ammoSegment;
	}

	public override void ShowProgress(float progress)
	{
		// Rounds to the nearest whole segment: progress 0.46 with 10 segments gives 4.6, rounded
		// to 5, so the fill is 0.5.
		int countSegment = Mathf.RoundToInt(progress / percentSegment);
		ammoClipImage.fillAmount = percentSegment * countSegment;
	}

	public override void ShowProgress(float progress, int clip)
	{
		ShowProgress(progress);
		// The text label is optional, and the fill still updates without it.
		if (txtAmmo == null) return;
		txtAmmo.text = clip.ToString();
	}
}
