/*
 * Static Log entry point taking a message and a display color.
 */
using UnityEngine;

public class DebugColor
{
	public static void Log (object message, Color color)
	{
	}
}
