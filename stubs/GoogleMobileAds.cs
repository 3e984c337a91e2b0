// Stand-in for the ad plugin (GoogleMobileAds.Api), an ad service: no network and no ads, only
// the types that src/ names and an InterstitialAd that counts what it was asked to show.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        /// <summary>How many interstitials were shown, for the host to read.</summary>
        public static int shows;
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        /// <summary>Showing a loaded ad counts a show and leaves it unloaded.</summary>
        public void Show()
        {
            if (!loaded) return;
            shows++;
            loaded = false;
        }
    }
}
