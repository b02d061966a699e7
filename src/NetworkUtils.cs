/*
 * Coroutine that downloads an image and hands a sprite, or null on failure, to a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class NetworkUtils
{

	public static IEnumerator LoadImageFromUrl(string url,  UnityAction<Sprite> callback = null, int width = 0, int height = 0)
	{
		WWW imageURLWWW = new WWW(url);

		yield return imageURLWWW;

		if (imageURLWWW.texture != null)
		{
			Sprite sprite = new Sprite();

			// A width or height of 0 means the full texture size; both the rect and the zero pivot
			// start at the bottom-left.
			sprite = Sprite.Create(imageURLWWW.texture, new Rect(0f, 0f,
				width > 0 ? width : imageURLWWW.texture.width,
				height > 0 ? height : imageURLWWW.texture.height), new Vector2());
			if (callback != null)
			{
				callback(sprite);
			}
		}
		else if (callback != null)
		{
			callback(null);
		}

		yield return null;
	}
}
