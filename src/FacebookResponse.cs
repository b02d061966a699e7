/*
 * Serializable response holding a list of FacebookUser-derived items, plus error, cancellation,
 * callback id and paging fields.
 */
using System.Collections.Generic;
using Facebook.Unity;

[System.Serializable]
public class FacebookResponse<T> where T : FacebookUser
{
    public List<T> data = new List<T>();
    public Error error;
    public bool cancelled;
    public string callback_id;
    public Paging paging;
}
