/*
 * An event parameter carrying the dialog that was opened.
 */
using DoozyUI;
using UnityEngine;

public class Event_DialogOpened : IEventParameterBase
{
    public Dialog dialog;
}
