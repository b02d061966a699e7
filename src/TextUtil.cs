/*
 * String helpers for blank checks and printable values.
 */
using System;
using UnityEngine;

public class TextUtil
{
	public TextUtil()
	{
	}

	public static bool Empty(string text)
	{
		// Whitespace counts as blank: "  " trims to nothing and gives true.
		return text == null || text.Trim().Equals(string.Empty);
	}

	public static string ToString(object value)
	{
		// A null value becomes the text "null" instead of an empty result.
		return value == null? "null": Convert.ToString(value);
	}
}
