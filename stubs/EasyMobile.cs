// Stand-in for Easy Mobile (EasyMobile): the device's dialog is printed, and the ad network behind it
// is a plain stand-in whose ads are always ready and whose rewarded ads complete at once.
using System;
using UnityEngine;

namespace EasyMobile
{
    public static class NativeUI
    {
        public static void Alert(string title, string message) { Engine.Print("Alert: " + title + ": " + message); }
    }

    public static class Advertising
    {
        public static bool IsInterstitialAdReady() { return true; }
        public static void ShowInterstitialAd() { Engine.Print("Ad: interstitial"); }
        public static bool IsRewardedAdReady() { return true; }

        public static void ShowRewardedAd(string placement, Action<string> completed)
        {
            Engine.Print("Ad: rewarded video " + placement);
            completed(placement);
        }
    }
}
