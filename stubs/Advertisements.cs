// Stand-in for the Unity Ads SDK, an ad service that is not rebuilt: no network is used; an
// interstitial is ready once initialised until it is shown once.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool ready;

        public static void Initialize(string gameId)
        {
            ready = true;
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show()
        {
            if (!ready)
                return;
            ready = false;
            Console.WriteLine("Unity Ads interstitial shown");
        }
    }
}
