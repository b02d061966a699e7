// A Facebook profile as the graph API returns it (id, name, picture).
[System.Serializable]
public class FacebookUser
{
    public string id;
    public string name;
    public FacebookPicture picture = new FacebookPicture();
}
