// Stand-in for the Facebook SDK: result interfaces, delegates, HttpMethod and AccessToken (not the real SDK).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    /// <summary>
    /// In this stub a token holds only its string and user id; the SDK's AccessToken also carries
    /// expiry, permissions and last refresh time.
    /// </summary>
    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken
        {
            get { return FacebookRunState.Current.accessToken; }
        }

        public string TokenString { get; }

        public string UserId { get; }
    }

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IPayResult : IResult
    {
        long ErrorCode { get; }
    }

    // stand-in only
    internal class StandInResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IPayResult
    {
        internal StandInResult(JObject raw)
        {
            RawResult = raw.ToString(Newtonsoft.Json.Formatting.None);
            ResultDictionary = (IDictionary<string, object>)ToPlain(raw);
            Cancelled = raw["cancelled"] != null && (bool)raw["cancelled"];
            JObject error = raw["error"] as JObject;
            if (error != null)
            {
                Error = (string)error["message"];
                ErrorCode = (long)error["code"];
            }
        }

        public string Error { get; }

        public IDictionary<string, object> ResultDictionary { get; }

        public string RawResult { get; }

        public bool Cancelled { get; }

        public AccessToken AccessToken { get; set; }

        public string RequestID { get; set; }

        public IEnumerable<string> To { get; set; }

        public string PostId { get; set; }

        public long ErrorCode { get; }

        internal static JObject ErrorJson(string message, string type, long code)
        {
            return new JObject { ["error"] = new JObject { ["message"] = message, ["type"] = type, ["code"] = code } };
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> map = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        map[property.Name] = ToPlain(property.Value);
                    }
                    return map;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
