// Stand-in for the Vungle SDK: AdFinishedEventArgs (not the real SDK).
using System;

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
}
