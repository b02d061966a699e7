/// <summary>
/// An event parameter carrying the new music volume after a change.
/// </summary>
public class OnMusicVolumeChange : IEventParameterBase
{
    public float currentVolume;
}
