/*
 * Describes how an ad ended: completed view, failed load, call-to-action click and time watched.
 */
using System;

public class AdEndedEventArgs : EventArgs
{
	public AdEndedEventArgs()
	{
	}

	public bool WasCallToActionClicked { get; set; }

	public bool IsCompletedView { get; set; }

	public bool IsFailedToLoad { get; set; }

	public double TimeWatched { get; set; }
}
