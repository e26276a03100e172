// Stands in for the Unity Ads service (UnityEngine.Advertisements). No ad network: once
// initialised every placement is ready and every show reports Finished at once; before that,
// nothing is ready and a show reports Failed.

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
        private static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
