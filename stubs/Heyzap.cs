// Stand-in for the Heyzap SDK, an ad service that is not rebuilt: no network is used; an
// interstitial is ready after Fetch until it is shown once.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int flags)
        {
        }
    }

    public static class HZInterstitialAd
    {
        public static bool ready;

        public static void Fetch()
        {
            ready = true;
        }

        public static bool IsAvailable()
        {
            return ready;
        }

        public static void Show()
        {
            if (!ready)
                return;
            ready = false;
            Console.WriteLine("Heyzap interstitial shown");
        }
    }
}
