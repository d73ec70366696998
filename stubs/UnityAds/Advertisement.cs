// Stand-in for Unity Ads (UnityEngine.Advertisements): initialised at once, always ready, and a shown video reports that it finished.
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
        public System.Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool s_isInitialized;

        public static bool isInitialized
        {
            get { return s_isInitialized; }
        }

        public static void Initialize(string appId)
        {
            s_isInitialized = true;
        }

        public static bool IsReady()
        {
            return s_isInitialized;
        }

        public static bool IsReady(string placementId)
        {
            // The placement id is ignored.
            return s_isInitialized;
        }

        // A null placement is the default one.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ShowResult.Failed;
            if (s_isInitialized)
            {
                Debug.Log(string.IsNullOrEmpty(placementId) ? "ad: video" : "ad: video " + placementId);
                result = ShowResult.Finished;
            }
            // The callback runs before Show returns; in Unity Ads it comes only after the ad has
            // closed.
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(result);
        }
    }
}
