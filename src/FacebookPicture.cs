/// <summary>
/// Serializable holder of one FacebookPictureData, which starts as an empty instance rather than
/// null.
/// </summary>
[System.Serializable]
public class FacebookPicture
{
    public FacebookPictureData data = new FacebookPictureData();
}
