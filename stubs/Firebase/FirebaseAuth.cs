// Stand-in for the Firebase SDK: Firebase.Auth (the local player signs in; the name comes from the local social file) (not the real SDK).
using Facebook.Unity;

namespace Firebase.Auth
{
    public class Credential
    {
        internal Credential()
        {
        }
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken)
        {
            return new Credential();
        }
    }

    public sealed class FirebaseUser
    {
        internal FirebaseUser(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
    }

    public sealed class FirebaseAuth
    {
        static readonly FirebaseAuth defaultInstance = new FirebaseAuth();

        public static FirebaseAuth DefaultInstance
        {
            get { return defaultInstance; }
        }

        public SyncTask<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            return SyncTask<FirebaseUser>.FromResult(new FirebaseUser(LocalSocialData.PlayerName()));
        }
    }
}
