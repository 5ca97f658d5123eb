// Stand-in for the Unity Ads service (UnityEngine.Advertisements): shows nothing; an ad is ready and reports Finished.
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
        /// <summary>The stand-in's own switch: no ad to fill (UNITY_ADS_NO_FILL=1 at start).</summary>
        public static bool noFill = Environment.GetEnvironmentVariable("UNITY_ADS_NO_FILL") == "1";

        public static bool IsReady(string placementId) { return !noFill; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions?.resultCallback?.Invoke(noFill ? ShowResult.Failed : ShowResult.Finished);
        }
    }
}
