using System;

/// <summary>
/// Listeners that one ad show reports to.
/// </summary>
public class AdListenerContainer
{
	public Action<AdNetwork, AdPlacement, AdEndedEventArgs> OnAdCompleted;
}
