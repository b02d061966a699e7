/// <summary>
/// FacebookResponse specialised to FacebookUser entries, adding no members of its own.
/// </summary>
public class FacebookFriendResponse : FacebookResponse<FacebookUser>
{

}
