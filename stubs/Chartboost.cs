// Stand-in for the Chartboost SDK (ChartboostSDK): no ad is fetched or shown; it prints what it is asked
// to do, and showing uses up what was cached.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Pause = new CBLocation("Pause");
        readonly string location;

        CBLocation(string location)
        {
            this.location = location;
        }

        public override string ToString() => location;
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location)
        {
            cached.Add(location);
            Console.WriteLine("Chartboost: interstitial cached at " + location);
        }

        public static void showInterstitial(CBLocation location) =>
            Console.WriteLine(cached.Remove(location)
                ? "Chartboost: interstitial shown at " + location
                : "Chartboost: no interstitial cached at " + location);
    }
}
