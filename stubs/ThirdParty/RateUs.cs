// Stands in for AppAdvisory's "Very Simple Rate" asset: the store's rate prompt is only logged.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUsMessage() => Debug.Log("RateUs: rate prompt asked");
    }
}
