// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a sign-in service that is not rebuilt.
// It logs in the one account that the host sets up in FB.account (none: the player cancels), answers
// the two Graph queries the game makes from that account, and makes a post id for a share that the
// player does not cancel (FB.shareCancelled).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }

    internal class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get { return Error == null ? JsonSerializer.Serialize(ResultDictionary) : null; } }
        public bool Cancelled { get { return ResultDictionary.ContainsKey("cancelled"); } }
    }

    public static class FB
    {
        /// <summary>The account the stand-in logs in: id, first name and friends (id, name).</summary>
        public class Account
        {
            public string id, firstName;
            public List<KeyValuePair<string, string>> friends = new List<KeyValuePair<string, string>>();
        }

        public static Account account;
        /// <summary>The player closes the share dialog without posting.</summary>
        public static bool shareCancelled;
        private static int posts;

        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null) { onInitComplete(); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(callback); }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(callback); }

        private static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = account != null;
            Result result = new Result();
            if (IsLoggedIn) result.ResultDictionary["user_id"] = account.id;
            else result.ResultDictionary["cancelled"] = true;
            callback(result);
        }

        public static void LogOut() { IsLoggedIn = false; }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Result result = new Result();
            if (!IsLoggedIn) result.Error = "not logged in";
            else if (query.TrimStart('/').StartsWith("me/friends"))
                result.ResultDictionary["data"] = account.friends.Select(f => (object)new Dictionary<string, object> { { "id", f.Key }, { "name", f.Value } }).ToList();
            else if (query.TrimStart('/').StartsWith("me"))
            {
                result.ResultDictionary["first_name"] = account.firstName;
                result.ResultDictionary["id"] = account.id;
            }
            else result.Error = "unknown query " + query;
            callback(result);
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Result result = new Result();
            if (IsLoggedIn && shareCancelled) result.ResultDictionary["cancelled"] = true;
            else if (IsLoggedIn) result.ResultDictionary["id"] = account.id + "_" + ++posts;
            else result.Error = "not logged in";
            callback(result);
        }
    }
}
