/*
 * An event parameter carrying the menu that was opened.
 */
using DoozyUI;
using UnityEngine;

public class Event_MenuOpened : IEventParameterBase
{
    public Menu menu;
}
