// The Tutorial scene: the first-run intro, a game-play level marked by an IntroController, with what the intro
// brings (TutorialPrefabs).
public static class TutorialScene
{
    public static void Build()
    {
        GamePlayScene.Build(0);
        Make.Add<IntroController>("IntroController").dialogue = TutorialPrefabs.Intro();
    }
}
