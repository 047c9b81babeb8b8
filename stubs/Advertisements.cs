// Stand-in for Unity's ad service: ready once initialized; Show plays nothing, prints a line naming
// the placement and tells each listener that the ad started and finished.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        public static bool isInitialized;
        static List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();

        public static void AddListener(IUnityAdsListener listener) => listeners.Add(listener);
        public static void RemoveListener(IUnityAdsListener listener) => listeners.Remove(listener);
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady() => isInitialized;
        /// <summary>
        /// The placement is ignored and readiness follows Initialize at once; Unity Ads reports
        /// readiness per placement once its ad has loaded.
        /// </summary>
        public static bool IsReady(string placementId) => isInitialized;
        public static void Show() => Show("interstitial");

        public static void Show(string placementId)
        {
            System.Console.WriteLine("ad: " + placementId);
            foreach (var listener in listeners)
            {
                listener.OnUnityAdsDidStart(placementId);
                listener.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
            }
        }
    }
}
