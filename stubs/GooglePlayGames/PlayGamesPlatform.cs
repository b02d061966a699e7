// Stand-in for the Google Play Games plugin: GooglePlayGames.PlayGamesPlatform (no games service; the leaderboard UI is only logged) (not the real plugin).
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static bool DebugLogEnabled
        {
            get { return OurUtils.Logger.DebugLogEnabled; }
            set { OurUtils.Logger.DebugLogEnabled = value; }
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public static PlayGamesPlatform Activate()
        {
            OurUtils.Logger.d("Activating PlayGamesPlatform.");
            return instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            UnityEngine.Debug.Log("[Play Games] leaderboard UI: " + leaderboardId);
        }
    }
}
