// Stand-in for the publisher's Dordevel.DordevelAds SDK: an ad is always ready unless a test says otherwise; events are printed.
using UnityEngine;

namespace Dordevel
{
    public static class DordevelAds
    {
        // Test hook: while true, no ad is ready.
        public static bool ForceNotReady;

        public static bool isAdReady
        {
            get { return !ForceNotReady; }
        }

        public static void ShowAd()
        {
            Debug.Log("DordevelAds: ShowAd");
        }

        public static void SendEvent(string name)
        {
            Debug.Log("DordevelAds: SendEvent " + name);
        }

        public static void SendEvent(string name, string value)
        {
            Debug.Log("DordevelAds: SendEvent " + name + " " + value);
        }
    }
}
