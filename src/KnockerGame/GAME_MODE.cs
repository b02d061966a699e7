namespace KnockerGame
{
    // Saved as a number under "MINI_GAME_MODE"; 1 (NORMAL) is the mode played when none is saved.
    public enum GAME_MODE
    {
        NORMAL = 1,
        REWARD = 2
    }
}
