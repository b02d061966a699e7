/*
 * Fills a row of avatar images from image URLs, with one download coroutine per slot, and can hide
 * every avatar again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FriendAvatars : MonoBehaviour
{

	public AvatarImage[] avatars;

	public void ShowImages(List<string> imageUrls)
	{
		if (avatars == null || avatars.Length <= 0)
		{
			return;
		}

		if (imageUrls == null || imageUrls.Count <= 0)
		{
			return;
		}

		// URLs beyond the avatar count are ignored: with 5 URLs and 3 avatars, only the first 3
		// are loaded.
		for (int i = 0; i < imageUrls.Count; i++)
		{
			if (i >= avatars.Length)
			{
				break;
			}

			if (i >= avatars.Length || avatars[i] == null)
			{
				continue;
			}

			// The callback gets its own copy of i, because it runs after the loop has moved on.
			var j = i;
			StartCoroutine(NetworkUtils.LoadImageFromUrl(imageUrls[j], delegate(Sprite sprite)
			{
				if (sprite == null)
				{
					return;
				}

				avatars[j].Show(sprite);
			}));
		}
	}

	public void ResetImages()
	{
		if (avatars == null || avatars.Length <= 0)
		{
			return;
		}

		foreach (var avatar in avatars)
		{
			if (avatar == null)
			{
				continue;
			}
			avatar.Hide();
		}
	}
}
