// Stands in for the Facebook SDK for Unity. A small stand-in so the game's scripts run without it:
// initialising is at once, a log-in succeeds and grants the permissions asked for, and a Graph API
// call (the photo upload) is logged and answered.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error => null;
        public string RawResult { get; set; }
        public bool Cancelled => false;
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public IEnumerable<string> Permissions { get; internal set; }

        public string UserId => "1";
    }

    public static class FB
    {
        static FB()
        {
            EngineHost.Resetting += () => { IsInitialized = false; AccessToken.CurrentAccessToken = null; };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("[Facebook] initialised");
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
            => LogIn(permissions, callback);

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
            => LogIn(permissions, callback);

        /// <summary>
        /// The real SDK opens a log-in dialog that the user can cancel. This stub instead grants
        /// every permission asked for at once, added to any already held.
        /// </summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken old = AccessToken.CurrentAccessToken;
            List<string> granted = (old == null ? permissions : old.Permissions.Union(permissions)).ToList();
            AccessToken.CurrentAccessToken = new AccessToken { Permissions = granted };
            Debug.Log("[Facebook] logged in (" + string.Join(", ", permissions) + ")");
            callback?.Invoke(new Result { RawResult = "{\"user_id\":\"1\"}" });
        }

        /// <summary>
        /// The real SDK sends the Graph request. This stub sends nothing: it only logs the call and
        /// answers with a fixed result.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
        {
            string upload = formData == null ? "" : ": upload photo (" + formData.data.Length + " bytes)";
            Debug.Log("[Facebook] " + method + " " + query + upload);
            callback?.Invoke(new Result { RawResult = "{\"id\":\"1\"}" });
        }
    }
}
