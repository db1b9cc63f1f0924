// Stand-in for Unity Ads (UnityEngine.Advertisements): ready while online, the result a frame
// later. UnityEngine.Purchasing is imported by the save scripts but nothing of it is called.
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
        public static bool IsReady(string placementId)
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Engine.Log("ad: Unity Ads " + placementId + " shown");
            Engine.Post(() => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}

namespace UnityEngine.Purchasing
{
}
