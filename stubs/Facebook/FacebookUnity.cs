// Stand-in for the Facebook SDK for Unity (Facebook.Unity): Facebook is not here, so FB is never initialised (the project never calls FB.Init), nobody is signed in, a login or invite dialog answers cancelled, and a Graph API call answers an error (not signed in).
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    public interface IGraphResult : IResult { }

    public enum HttpMethod { GET }

    class Result : ILoginResult, IAppLinkResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string Url { get; set; }

        internal static Result Cancel()
        {
            return new Result { Cancelled = true, RawResult = "{\"cancelled\":true}", ResultDictionary = new Dictionary<string, object> { { "cancelled", true } } };
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// The cancelled result reaches the callback before this method returns, whereas the real
        /// SDK answers only after its login dialog closes.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            callback(Result.Cancel());
        }

        /// <summary>
        /// Here the error arrives at once too, where the real SDK answers only after its Graph
        /// request completes.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            callback(new Result { Error = "not signed in to Facebook", RawResult = "{}", ResultDictionary = new Dictionary<string, object>() });
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(new Result { RawResult = "{}", ResultDictionary = new Dictionary<string, object>() });
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IResult> callback)
            {
                callback(Result.Cancel());
            }
        }
    }
}
