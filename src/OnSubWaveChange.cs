/// <summary>
/// Event parameter with the new sub-wave and its zero-based index.
/// </summary>
public class OnSubWaveChange : IEventParameterBase
{
    public SubWave subWave;
    public int currentSubWaveIndex;
}
