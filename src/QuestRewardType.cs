/// <summary>
/// The two currencies a quest reward can be paid in.
/// </summary>
public enum QuestRewardType
{
    Gold,
    Ruby
}
