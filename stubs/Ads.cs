// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched or played. A
// placement is ready once the service is initialised; an ad shown prints its placement and ends
// Finished, unless a test has asked for another end.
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
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        /// <summary>How the next ad ends; only tests set it.</summary>
        internal static ShowResult nextResult = ShowResult.Finished;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad shown: " + placementId);
            ShowResult result = nextResult;
            nextResult = ShowResult.Finished;
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
