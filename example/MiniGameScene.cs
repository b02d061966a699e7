// The MiniGame scene.
public static class MiniGameScene
{
    public static void Build()
    {
        LoadingScene.Door("closed");
    }
}
