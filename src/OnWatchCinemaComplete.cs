/// <summary>
/// An event parameter with no data; the type alone marks that a cinema finished playing.
/// </summary>
public class OnWatchCinemaComplete : IEventParameterBase
{

}
