using Firebase.Analytics;

// Sends the game's analytics events and user properties to Firebase Analytics
public class OneTracker : SingletonDontDestroyMono<OneTracker>
{
    public void TriggerEvent(string eventName, params Parameter[] parameters)
    {
        FirebaseAnalytics.LogEvent(eventName, parameters);
    }

    public void SetUserProperty(string name, string property)
    {
        FirebaseAnalytics.SetUserProperty(name, property);
    }
}
