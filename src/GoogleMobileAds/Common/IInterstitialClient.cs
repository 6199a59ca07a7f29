namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // InterstitialClient abstracts initiating requests to fetch an full screen
    // interstitial ad. The platforms that require special calls provide an
    // implementation of this interface.
    internal interface IInterstitialClient
    {
        // Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when an ad is shown.
        event EventHandler<EventArgs> OnAdOpening;

        // Called when the ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Called when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates the interstitial ad.
        void CreateInterstitialAd(string adUnitId);
  
        // Initiates an asynchronous interstitial ad request.
        void LoadAd(AdRequest request);

        // Checks if the interstitial ad has loaded.
        bool IsLoaded();

        // Displays the interstitial ad.
        void ShowInterstitial();

        // Destroys the interstitial ad.
        void DestroyInterstitial();
    }
}
