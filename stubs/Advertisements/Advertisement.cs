// Stand-in for Unity Ads (UnityEngine.Advertisements): shows nothing; an ad shown once initialized counts as
// watched to the end and is reported to ShowOptions.resultCallback at once.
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
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("[Ad] initialized " + gameId);
        }

        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[Ad] shown " + placementId);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
