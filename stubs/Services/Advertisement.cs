// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): ready once initialized; a shown
// video reports Advertisement.NextResult (Finished unless a test changes it) at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;
        /// <summary>Host/tests: the result the next shown video reports.</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Console.WriteLine("[UnityAds] Initialize " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = initialized ? NextResult : ShowResult.Failed;
            Console.WriteLine("[UnityAds] Show " + placementId + " -> " + result);
            options?.resultCallback?.Invoke(result);
        }

        /// <summary>Host/tests: back to not initialized, next result Finished.</summary>
        public static void Reset() { initialized = false; NextResult = ShowResult.Finished; }
    }
}
