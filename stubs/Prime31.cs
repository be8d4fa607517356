// Stand-in for the Prime31 plugins: Flurry analytics and Chartboost ads. No real analytics or ads
// here: events and ad requests are recorded in lists that anyone can read.
using System.Collections.Generic;

namespace Prime31
{
    public static class FlurryAnalytics
    {
        /// <summary>Every event name logged, in order.</summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        public static void logEvent(string eventName, bool isTimed)
        {
            LoggedEvents.Add(eventName);
            UnityEngine.Debug.Log("Flurry event: " + eventName + (isTimed ? " (timed)" : ""));
        }
    }

    public static class ChartboostAndroid
    {
        /// <summary>The location of every interstitial ad asked for, in order.</summary>
        public static readonly List<string> RequestedInterstitials = new List<string>();

        public static void showInterstitial(string location)
        {
            RequestedInterstitials.Add(location);
        }
    }
}
