// The ComboMode scene: a game-play level marked by a ComboModeController, which plays the combo level the player is
// at with its loadout (ComboPrefabs).
public static class ComboModeScene
{
    public static void Build()
    {
        ComboModeController combo = ComboPrefabs.Controller();
        GamePlayScene.Build();
        ComboPrefabs.Build(combo);
    }
}
