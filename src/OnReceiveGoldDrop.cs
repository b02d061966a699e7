/// <summary>
/// An event parameter with no data; the type alone marks receiving a gold drop.
/// </summary>
public class OnReceiveGoldDrop : IEventParameterBase
{

}
