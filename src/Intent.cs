using System.Collections.Generic;

/// <summary>
/// What one scene hands to the next: the scene to open and string extras such as "stage",
/// "level" or "open_menu".
/// </summary>
public class Intent
{
    private string sceneName;
    private Dictionary<string, string> extras = new Dictionary<string, string>();

    public string SceneName
    {
        get { return sceneName; }
    }

    public Intent(string sceneName)
    {
        this.sceneName = sceneName;
    }

    public void PutExtra(string key, string value)
    {
        extras[key] = value;
    }

    public bool HasExtra(string key)
    {
        return extras.ContainsKey(key);
    }

    // Null when the extra was never put.
    public string GetString(string key)
    {
        string value;
        extras.TryGetValue(key, out value);
        return value;
    }
}
