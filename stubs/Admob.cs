// Stand-in for the AdMob plug-in, an ad service that is not rebuilt: no network is used; the banners
// showing are kept by name with their position, and each change prints a line.
using System;
using System.Collections.Generic;

namespace admob
{
    public enum AdPosition { TOP_CENTER, BOTTOM_CENTER }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public readonly int width;
        public readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Admob
    {
        static Admob instance;
        public readonly Dictionary<string, AdPosition> banners = new Dictionary<string, AdPosition>();
        // Ready after loadInterstitial until it is shown once.
        public bool interstitialReady;

        public static Admob Instance()
        {
            if (instance == null)
                instance = new Admob();
            return instance;
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName)
        {
            banners[instanceName] = position;
            Console.WriteLine("AdMob banner " + instanceName + " shown at " + position);
        }

        public void removeBanner(string instanceName)
        {
            if (banners.Remove(instanceName))
                Console.WriteLine("AdMob banner " + instanceName + " removed");
        }

        public void loadInterstitial()
        {
            interstitialReady = true;
        }

        public bool isInterstitialReady()
        {
            return interstitialReady;
        }

        public void showInterstitial()
        {
            if (!interstitialReady)
                return;
            interstitialReady = false;
            Console.WriteLine("AdMob interstitial shown");
        }
    }
}
