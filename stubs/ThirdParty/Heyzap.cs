// Stands in for the Heyzap ads SDK: there is no ad network here, so no ad is ever available and Show shows nothing.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void Start(string publisherId, int flags) => Debug.Log("Heyzap: Start " + publisherId);
        public static void ShowMediationTestSuite() => Debug.Log("Heyzap: ShowMediationTestSuite");
        public static void SetGdprConsent(bool consent) => Debug.Log("Heyzap: SetGdprConsent " + consent);
        public static void ShowDebugLogs() => Debug.Log("Heyzap: ShowDebugLogs");
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        internal static AdDisplayListener listener;
        /// <summary>
        /// The listener is only stored and never called in this stub, while the real SDK reports
        /// each ad's display states through it.
        /// </summary>
        public static void SetDisplayListener(AdDisplayListener l) => listener = l;
        public static void Fetch() => Debug.Log("Heyzap: HZInterstitialAd.Fetch");
        public static bool IsAvailable() => false;
        public static void Show() => Debug.Log("Heyzap: HZInterstitialAd.Show (no ad)");
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        internal static AdDisplayListener listener;
        public static void SetDisplayListener(AdDisplayListener l) => listener = l;
        public static void Fetch() => Debug.Log("Heyzap: HZIncentivizedAd.Fetch");
        public static bool IsAvailable() => false;
        public static void Show() => Debug.Log("Heyzap: HZIncentivizedAd.Show (no ad)");
    }
}
