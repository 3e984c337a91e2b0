using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Sits on the object named ADMANAGER: requests an interstitial when a level starts and shows it
/// when the player asks.
/// </summary>
public class admob : MonoBehaviour {

    public string adUnitId;
    InterstitialAd interstitial;

    public void RequestInterstitial()
    {
        interstitial = new InterstitialAd(adUnitId);
        interstitial.LoadAd(new AdRequest());
    }

    public void displayInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowInterstitial()
    {
        displayInterstitial();
    }
}
