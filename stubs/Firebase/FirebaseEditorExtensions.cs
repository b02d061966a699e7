// Stand-in for the Firebase SDK: Firebase.Unity.Editor.FirebaseEditorExtensions (sets the URL the database stand-in opens) (not the real SDK).
using System;

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
            app.databaseUrl = new Uri(url);
        }

        public static void SetEditorDatabaseUrl(this FirebaseApp app, Uri url)
        {
            app.databaseUrl = url;
        }
    }
}
