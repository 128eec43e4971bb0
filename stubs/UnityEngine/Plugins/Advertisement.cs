// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): there is no ad to show.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId) => isInitialized;

        // The ad "plays" at once: Finished, or Failed before Initialize.
        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
