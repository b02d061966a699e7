/// <summary>
/// Event parameter carrying a new wave progress value and a minimum interval between waves.
/// </summary>
public class OnWaveProgressChanged : IEventParameterBase
{
    public float newProgress;
    public float minIntervalWaves;
}
