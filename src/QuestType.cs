/// <summary>
/// What a quest counts; GameQuestManager moves each kind on from the game event of the same name.
/// </summary>
public enum QuestType
{
    KillZombies,
    KillBosses,
    CompleteLevels,
    CompleteLevelsWithoutHurt,
    CollectGoldDrops,
    CollectRubyDrops,
    CollectHealthDrops,
    CollectAmmoDrops,
    UpgradeEquipments,
    WatchCinema,
    PlayMiniGame,
    CallMissileSupport,
    Revive
}
