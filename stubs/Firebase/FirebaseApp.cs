// Stand-in for the Firebase SDK: FirebaseApp, AppOptions, DependencyStatus (not the real SDK).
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
        public Uri DatabaseUrl { get; set; }
    }

    public sealed class FirebaseApp
    {
        static readonly FirebaseApp defaultInstance = new FirebaseApp();

        AppOptions options = new AppOptions();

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
