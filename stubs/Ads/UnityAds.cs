// Stand-in for the legacy Unity Ads SDK (UnityEngine.Monetization, UnityEngine.Advertisements): every placement is
// ready and a shown ad plays to the end (ShowResult.Finished) unless a test sets how the player ends it.
namespace UnityEngine.Monetization
{
    public enum ShowResult { Failed, Skipped, Finished }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContent
    {
        public string placementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public static ShowResult result = ShowResult.Finished;

        public void Show(ShowAdFinishCallback finishCallback = null)
        {
            Debug.Log("Unity Ads: shown " + placementId);
            finishCallback?.Invoke(result);
        }
    }

    public static class Monetization
    {
        public static void Initialize(string gameId, bool testMode) { }
        public static bool IsReady(string placementId) { return true; }
        public static PlacementContent GetPlacementContent(string placementId) { return new ShowAdPlacementContent { placementId = placementId }; }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return true; }
    }
}
