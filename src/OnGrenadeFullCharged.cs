/// <summary>
/// Event parameter naming the in-game item slot the event is about.
/// </summary>
public class OnGrenadeFullCharged : IEventParameterBase {
    public InGameItemSlot itemSlot;
}
