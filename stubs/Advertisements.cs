// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad is fetched or shown; each call
// prints what it was asked to do, and a video ends with `result`.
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
        // How a shown video ends: Finished, unless a test sets another.
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() => true;

        public static void Show() => Console.WriteLine("Unity Ads: ad shown");

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine($"Unity Ads: {placementId} shown, {result}");
            options.resultCallback?.Invoke(result);
        }
    }
}
