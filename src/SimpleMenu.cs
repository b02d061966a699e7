/*
 * Base for menus whose static Show and Hide just open and close them.
 */
using UnityEngine;

public abstract class SimpleMenu<T> : Menu<T> where T : SimpleMenu<T>
{
	protected SimpleMenu()
	{
	}
	
	public static new void Show()
	{
		Open();
	}
	
	public static void Hide()
	{
		Close();
	}
}
