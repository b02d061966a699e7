// The Splash scene (build index 0): the splash waits, then the door closes over it; the remote settings and the
// social services (SocialPrefabs) live on from here.
public static class SplashScene
{
    public static void Build()
    {
        Make.Add<OneTracker>("OneTracker");
        Make.Add<RemoteSettingsConfig>("RemoteSettingsConfig");
        SocialPrefabs.Services();
        Make.Add<SplashController>("Splash");
        LoadingScene.Door(null);
    }
}
