// Stand-in for Unity's engine services (UnityEngine: Application, Handheld, Social;
// UnityEngine.Analytics; UnityEngine.Advertisements), used so the game's scripts run outside Unity.
// Each device or service writes one line per action to the log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage { English, ChineseTraditional, ChineseSimplified, Japanese }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        // Asked during a frame (or a scene load), the load is carried out at the end of that
        // frame (or the next one); asked between frames, at once.
        public static void LoadLevel(string name)
        {
            if (EngineHost.inFrame || EngineHost.loading) EngineHost.pendingLoad = name;
            else EngineHost.LoadScene(name);
        }
        public static void OpenURL(string url) => Debug.Log("[Browser] " + url);
        public static void Quit() => Debug.Log("[App] quit");
    }

    public enum FullScreenMovieControlMode { Full, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) =>
            Debug.Log("[Movie] " + path);
    }

    // The leaderboard service: sign-in succeeds, and every call answers true at once.
    public static class Social
    {
        public class LocalUser
        {
            public bool authenticated { get; internal set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[Social] signed in");
                callback?.Invoke(true);
            }
        }
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[Social] score " + score + " -> " + board);
            callback?.Invoke(true);
        }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("[Social] achievement " + achievementID + " " + progress);
            callback?.Invoke(true);
        }
        public static void ShowLeaderboardUI() => Debug.Log("[Social] leaderboard");
        public static void ShowAchievementsUI() => Debug.Log("[Social] achievements");
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            var data = eventData == null || eventData.Count == 0 ? "" : " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}";
            Debug.Log("[Analytics] " + customEventName + data);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    // The ad player: always ready; the viewer's answer is NextResult, which the host sets.
    public static class Advertisement
    {
        // Stand-in only: how the viewer ends the next ad; back to Finished after each.
        public static ShowResult NextResult = ShowResult.Finished;
        public static bool isSupported => true;
        public static void Initialize(string gameId) => Debug.Log("[Ads] initialize " + gameId);
        public static bool IsReady() => true;
        public static bool IsReady(string zoneId) => true;
        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            var result = NextResult;
            NextResult = ShowResult.Finished;
            Debug.Log("[Ads] show " + zoneId + ": " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
