namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // BannerClient abstracts initiating requests to fetch ads in a banner. This
    // abstraction is necessary because the native code behind the Google Mobile
    // Ads C# API can't be called from this layer. The platforms that require
    // special calls provide an implementation of this interface.
    internal interface IBannerClient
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

        // Creates a new banner view capable of displaying ads requested from the
        // specified ad unit ID, with a given size and position on the screen.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a new pixel-based banner view capable of displaying ads requested
        // from the specified ad unit ID, with a given size and position on the
        // screen.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Initiates an asynchronous ad request.
        void LoadAd(AdRequest request);

        // Shows the ad view in the application.
        void ShowBannerView();

        // Hides the ad view.
        void HideBannerView();

        // Removes the ad view from the view hierarchy and frees used resources.
        void DestroyBannerView();
    }
}
