// Stand-in for the Unity Ads plug-in, an ad service: no video is played; each one shown prints a
// line and counts as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("video ad shown: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
