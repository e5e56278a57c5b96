// Stand-in for the publisher's Dordevel.DordevelAds SDK: never has an ad ready; events are printed.
using UnityEngine;

namespace Dordevel
{
    public static class DordevelAds
    {
        public static bool isAdReady
        {
            get { return false; }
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
