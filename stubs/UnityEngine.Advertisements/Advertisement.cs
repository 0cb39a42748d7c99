// Stand-in for Unity Ads (UnityEngine.Advertisements): always ready; Show prints and reports the
// video Finished, or the result a test sets for the next show.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>For tests: the result of the next video.</summary>
        internal static ShowResult NextResult = ShowResult.Finished;

        public static bool IsReady() => true;

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = NextResult;
            NextResult = ShowResult.Finished;
            Console.WriteLine("Rewarded video shown: " + result);
            options.resultCallback?.Invoke(result);
        }
    }
}
