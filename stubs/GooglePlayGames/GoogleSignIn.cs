// Stand-in for the Google Sign-In plugin: Google.GoogleSignIn (the local player signs in at once) (not the real plugin).
using Firebase;

namespace Google
{
    public class GoogleSignInConfiguration
    {
        public bool RequestIdToken;
        public bool UseGameSignIn;
        public string WebClientId;
    }

    public class GoogleSignInUser
    {
        internal GoogleSignInUser(string idToken)
        {
            IdToken = idToken;
        }

        public string IdToken { get; }
    }

    public class GoogleSignIn
    {
        static readonly GoogleSignIn defaultInstance = new GoogleSignIn();

        public static GoogleSignInConfiguration Configuration { get; set; }

        public static GoogleSignIn DefaultInstance
        {
            get { return defaultInstance; }
        }

        public SyncTask<GoogleSignInUser> SignIn()
        {
            // Ignores Configuration and shows no sign-in UI, unlike the plugin; the token is made
            // locally.
            return SyncTask<GoogleSignInUser>.FromResult(new GoogleSignInUser("local-id-token-" + Facebook.Unity.LocalSocialData.PlayerId()));
        }
    }
}
