// Stand-in for the Firebase SDK: Firebase.Unity.Editor.FirebaseEditorExtensions (no-op; the database is in memory) (not the real SDK).
using System;

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
        }

        public static void SetEditorDatabaseUrl(this FirebaseApp app, Uri url)
        {
        }
    }
}
