// Stand-in for the Unity Ads service (not the service): an ad is always ready, none is fetched or
// shown; showing one prints a line.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// How the next rewarded ad ends: Finished, unless a test chooses another.
        /// </summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show()
        {
            Console.WriteLine("Ad shown");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Ad shown: " + placementId);
            options.resultCallback?.Invoke(result);
        }
    }
}
