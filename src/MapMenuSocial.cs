/*
 * Holds one avatar row per map stage, passing image URLs to the row for a given stage and hiding
 * every row on reset; stages outside the array are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MapMenuSocial : MonoBehaviour
{

	public FriendAvatars[] StageAvatars;

	public void ShowImages(int stage, List<string> imageUrls)
	{
		if (StageAvatars == null || StageAvatars.Length <= 0 || stage < 0 || stage >= StageAvatars.Length)
		{
			return;
		}

		StageAvatars[stage].ShowImages(imageUrls);
	}

	public void ResetImages()
	{
		if (StageAvatars == null || StageAvatars.Length <= 0)
		{
			return;
		}

		foreach (var avatar in StageAvatars)
		{
			if (avatar == null)
			{
				continue;
			}
			avatar.ResetImages();
		}
	}
}
