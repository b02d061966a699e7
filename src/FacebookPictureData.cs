/// <summary>
/// Serializable holder for a single picture url string.
/// </summary>
[System.Serializable]
public class FacebookPictureData
{
    public string url;
}
