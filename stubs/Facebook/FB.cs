// Stand-in for the Facebook SDK: Facebook.Unity.FB (the local player signs in; graph answers, friends and invites come from the local social file) (not the real SDK).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized
        {
            get { return FacebookRunState.Current.initialized; }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// This stub initializes at once, restores a login kept in a local file and calls
        /// onInitComplete before returning, ignoring onHideUnity and authResponse; the SDK
        /// initializes asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            FacebookRunState.Current.initialized = true;
            FacebookRunState.Current.accessToken = LocalSocialData.KeptToken();
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] app activated");
        }

        /// <summary>
        /// No dialog opens in this stub: login always succeeds with a made-up token for the local
        /// player and the permissions go unchecked, while the SDK lets the player refuse or cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            FacebookRunState state = FacebookRunState.Current;
            string userId = LocalSocialData.PlayerId();
            state.accessToken = new AccessToken("local-token-" + (++state.lastId), userId);
            LocalSocialData.KeepToken(state.accessToken);
            JObject raw = new JObject
            {
                ["access_token"] = state.accessToken.TokenString,
                ["user_id"] = userId,
                ["permissions"] = permissions == null ? string.Empty : string.Join(",", permissions)
            };
            StandInResult result = new StandInResult(raw) { AccessToken = state.accessToken };
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            FacebookRunState.Current.accessToken = null;
            LocalSocialData.KeepToken(null);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            StandInResult result = new StandInResult(Graph(query, method));
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// Only GET of me, of a friend's id and of me/friends gets an answer here, and formData is
        /// never read; any other query gets an error, unlike the Graph API.
        /// </summary>
        static JObject Graph(string query, HttpMethod method)
        {
            if (!IsLoggedIn)
            {
                return StandInResult.ErrorJson("An active access token must be used to query information about the current user.", "OAuthException", 2500);
            }
            string[] path = query.Split('?')[0].Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            JObject me = LocalSocialData.Me();
            JObject subject = null;
            if (path.Length > 0 && (path[0] == "me" || path[0] == (string)me["id"]))
            {
                subject = me;
            }
            else if (path.Length > 0)
            {
                subject = LocalSocialData.Friends().OfType<JObject>().FirstOrDefault(f => (string)f["id"] == path[0]);
            }
            if (method == HttpMethod.GET && subject != null && path.Length == 1)
            {
                return subject;
            }
            if (method == HttpMethod.GET && subject == me && path.Length == 2 && path[1] == "friends")
            {
                return new JObject { ["data"] = LocalSocialData.Friends() };
            }
            return StandInResult.ErrorJson("Unsupported " + method.ToString().ToLowerInvariant() + " request.", "GraphMethodException", 100);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            List<string> recipients = to != null ? to.ToList() : LocalSocialData.Friends().Select(f => (string)f["id"]).ToList();
            if (excludeIds != null)
            {
                recipients.RemoveAll(id => excludeIds.Contains(id));
            }
            if (maxRecipients.HasValue && recipients.Count > maxRecipients.Value)
            {
                recipients.RemoveRange(maxRecipients.Value, recipients.Count - maxRecipients.Value);
            }
            StandInResult result;
            if (recipients.Count == 0)
            {
                result = new StandInResult(new JObject { ["cancelled"] = true });
            }
            else
            {
                string requestId = "local-request-" + (++FacebookRunState.Current.lastId);
                result = new StandInResult(new JObject { ["request"] = requestId, ["to"] = string.Join(",", recipients) });
                result.RequestID = requestId;
                result.To = recipients;
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            string postId = "local-post-" + (++FacebookRunState.Current.lastId);
            StandInResult result = new StandInResult(new JObject { ["postId"] = postId }) { PostId = postId };
            if (callback != null)
            {
                callback(result);
            }
        }

        public static class Canvas
        {
            /// <summary>
            /// This stub always fails, where the SDK opens a payment dialog.
            /// </summary>
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                StandInResult result = new StandInResult(StandInResult.ErrorJson("Payments are not available: the purchase failed.", "PaymentException", 1383001));
                if (callback != null)
                {
                    callback(result);
                }
            }
        }
    }
}
