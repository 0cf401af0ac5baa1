// Stand-in for Unity Ads' UnityEngine.Advertisements (an ad that is ready once initialised and finishes at once).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool s_initialized = false;

        public static bool isInitialized { get { return s_initialized; } }

        public static void Initialize(string gameId, bool testMode)
        {
            s_initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return s_initialized;
        }

        // Plays the ad at once and reports Finished; Failed when not initialised.
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Finished;
            if (s_initialized)
            {
                StandIn.Host.Write("Ad: " + placementId + " played");
            }
            else
            {
                StandIn.Host.Write("Ad: " + placementId + " not ready");
                result = ShowResult.Failed;
            }

            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        // Not initialised (Host.Reset calls it).
        internal static void ResetStandIn()
        {
            s_initialized = false;
        }
    }
}
