// Stand-in for the publisher's Dordevel.DordevelAds SDK: no ad is ready unless a test says so; events are printed.
using UnityEngine;

namespace Dordevel
{
    public static class DordevelAds
    {
        // Test hook: while true, an ad is ready.
        public static bool ForceReady;

        public static bool isAdReady
        {
            get { return ForceReady; }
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
