// Stand-in for the engine's ads package (UnityEngine.Advertisements); no real ads are fetched or shown.
// The stand-in's video plays to the end (Finished); a test may set Advertisement.NextResult.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool _initialized;

        /// <summary>Result of every show until changed; set only by tests.</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) => _initialized = true;

        public static bool IsReady(string placementId) => _initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = _initialized ? NextResult : ShowResult.Failed;
            System.Console.WriteLine("Ad shown: " + placementId + " -> " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
