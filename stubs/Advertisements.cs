// Stand-in for the Unity Ads service: no ad network here. An ad is ready and is watched to the end
// unless the start says otherwise (ready false, or another result).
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
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad " + placementId + " shown: " + result);
            showOptions.resultCallback(result);
        }
    }
}
