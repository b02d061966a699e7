// The GamePlay scene: a level.
public static class GamePlayScene
{
    public static void Build()
    {
        LoadingScene.Door("closed");
    }
}
