/*
 * Start initializes the Facebook SDK when needed and, once it is ready, activates the app and
 * loads the profile if a session already exists. Loaded data sits in the public fields
 * facebookUser and facebookFriends, which keep their earlier values when a request errors or
 * returns an empty body. Login and friend requests report through callbacks the caller passes in.
 * Loading friends also asks googlePlayGame to fetch their stored profiles.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

// Facebook login, the logged-in player's profile, friend invites and the friend list.
public class SocialManager : MonoBehaviour
{
    const string InviteMessage = "Come and fight the zombies with me!";

    public FacebookUser facebookUser;
    public List<FacebookUser> facebookFriends;

    void Start()
    {
        // Both paths lead to OnFBInitialized, the only place the app is activated.
        if (FB.IsInitialized)
        {
            OnFBInitialized();
        }
        else
        {
            FB.Init(OnFBInitialized);
        }
    }

    void OnFBInitialized()
    {
        FB.ActivateApp();
        if (FB.IsLoggedIn)
        {
            // A session from an earlier run is restored with no callback; only facebookUser is
            // set.
            GetFBUser(null);
        }
    }

    public bool IsFBInitialized()
    {
        return FB.IsInitialized;
    }

    public bool IsFBLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    // The callback runs once the player's profile is loaded, so facebookUser is set when the login succeeded.
    public void FBLogin(FacebookDelegate<ILoginResult> callback)
    {
        // Asks for profile and friend-list read permissions; a failed or cancelled login returns
        // the result at once, and a successful one first loads the profile.
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, (result) =>
        {
            if (!FB.IsLoggedIn)
            {
                if (callback != null)
                    callback(result);
                return;
            }
            GetFBUser(() =>
            {
                if (callback != null)
                    callback(result);
            });
        });
    }

    public void FBInvite(FacebookDelegate<IAppRequestResult> callback, string data)
    {
        FB.AppRequest(InviteMessage, null, null, null, null, data, string.Empty, callback);
    }

    // Keeps the friends in facebookFriends and asks for their saved profiles; the callback gets null on an error.
    public void GetFBFriend(Action<FacebookFriendResponse> callback)
    {
        FB.API("me/friends?fields=id,name,picture", HttpMethod.GET, (result) =>
        {
            FacebookFriendResponse response = null;
            // Only an error-free, non-empty reply is parsed; otherwise facebookFriends keeps its
            // old list and the callback gets null.
            if (string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.RawResult))
            {
                response = JsonUtility.FromJson<FacebookFriendResponse>(result.RawResult);
                facebookFriends = response.data;
                // The profile fetch is skipped when Finder or its googlePlayGame is absent.
                if (Finder.Instance != null && Finder.Instance.googlePlayGame != null)
                {
                    Finder.Instance.googlePlayGame.GetFacebookFriendProfiles();
                }
            }
            if (callback != null)
                callback(response);
        });
    }

    void GetFBUser(Action onLoaded)
    {
        FB.API("me?fields=id,name,picture", HttpMethod.GET, (result) =>
        {
            // facebookUser is replaced only on a good reply, but onLoaded runs in every case, so
            // FBLogin's callback fires even when the profile request failed.
            if (string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.RawResult))
            {
                facebookUser = JsonUtility.FromJson<FacebookUser>(result.RawResult);
            }
            if (onLoaded != null)
                onLoaded();
        });
    }
}
