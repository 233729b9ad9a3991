// Stand-in for the StartApp SDK, an ad service that is not rebuilt: no network is used; an
// interstitial is ready after loadAd until it is shown once, and showAd shows nothing without one.
using System;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static bool ready;

        public static void init()
        {
        }

        public static void loadAd()
        {
            ready = true;
        }

        public static void showAd()
        {
            if (!ready)
                return;
            ready = false;
            Console.WriteLine("StartApp interstitial shown");
        }
    }
}
