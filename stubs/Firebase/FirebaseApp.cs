// Stand-in for the Firebase SDK: FirebaseApp, AppOptions, DependencyStatus (not the real SDK). The app's configured
// database URL is the setting FIREBASE_DATABASE_URL (a file: URL on this machine), none when unset.
using System;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class AppOptions
    {
        public Uri DatabaseUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("FIREBASE_DATABASE_URL");
                return string.IsNullOrEmpty(url) ? null : new Uri(url);
            }
        }
    }

    public sealed class FirebaseApp
    {
        static readonly FirebaseApp defaultInstance = new FirebaseApp();

        AppOptions options = new AppOptions();

        // stand-in only: the URL SetEditorDatabaseUrl last set
        internal Uri databaseUrl;

        public static FirebaseApp DefaultInstance
        {
            get { return defaultInstance; }
        }

        public AppOptions Options
        {
            get { return options; }
        }

        public static SyncTask<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return SyncTask<DependencyStatus>.FromResult(DependencyStatus.Available);
        }
    }
}
