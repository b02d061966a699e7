/// <summary>
/// An event parameter carrying the new sound volume after a change.
/// </summary>
public class OnSoundVolumeChange : IEventParameterBase
{
    public float currentVolume;
}
