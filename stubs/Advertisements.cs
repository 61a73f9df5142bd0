// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad network is reached. It is
// ready once initialized and reports each ad Finished through the callback; a test can set
// Advertisement.ready to false to see the "no ad" path, or showResult to see an ad skipped.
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
        static bool initialized;
        public static bool ready = true;
        public static ShowResult showResult = ShowResult.Finished;
        public static bool isSupported { get { return true; } }
        public static void Initialize(string gameId, bool testMode) { initialized = true; }
        public static bool IsReady() { return initialized && ready; }
        public static void Show(string zoneId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null) options.resultCallback(showResult);
        }
    }
}
