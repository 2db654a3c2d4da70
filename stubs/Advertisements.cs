// Stand-in for Unity Ads (UnityEngine.Advertisements), not its code: no ad network here; an ad
// "shown" is counted and logged, and reported finished to its result callback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished }

    public enum PlacementState { Ready, NotAvailable }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool debugMode;
        public static bool isInitialized { get; private set; }
        public static int adsShown { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady() => isInitialized;

        public static PlacementState GetPlacementState() => IsReady() ? PlacementState.Ready : PlacementState.NotAvailable;

        public static void Show(ShowOptions options = null)
        {
            adsShown++;
            Debug.Log("Advertisement: ad shown");
            // Reports Finished at once, unlike Unity Ads, which reports after the ad ends.
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Reset()
        {
            debugMode = isInitialized = false;
            adsShown = 0;
        }
    }
}
