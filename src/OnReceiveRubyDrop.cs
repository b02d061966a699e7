/// <summary>
/// An event parameter with no data; the type alone marks receiving a ruby drop.
/// </summary>
public class OnReceiveRubyDrop : IEventParameterBase
{

}
