// Stand-in for Unity Ads (UnityEngine.Advertisements, legacy 2.x API): ready once initialized, every video plays to the end.
using System;
using UnityEngine;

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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Test hook: while true, IsReady() answers false and Show reports Failed.
        public static bool ForceNotReady;

        static bool initialized;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Advertisement: Initialize " + gameId);
        }

        public static bool IsReady()
        {
            return initialized && !ForceNotReady;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = IsReady() ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Advertisement: Show " + placementId + " -> " + result);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
