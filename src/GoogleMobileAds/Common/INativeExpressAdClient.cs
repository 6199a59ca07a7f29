/*
 * Declares what each platform's native express ad client must provide: five lifecycle events,
 * creation at a preset position or at a pixel point, loading, and show, hide and destroy calls.
 */
namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // NativeExpressAdClient abstracts initiating requests to fetch ads in a native
    // express ad. This abstraction is necessary because the native code behind
    // the Google Mobile Ads C# API can't be called from this layer. The platforms
    // that require special calls provide an implementation of this interface.
    internal interface INativeExpressAdClient
    {
        // Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when an ad is clicked.
        event EventHandler<EventArgs> OnAdOpening;

        // Called when the ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Called when the user is about to return to the application after clicking on the ad.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a new native express ad view at an absolute point on the
        // screen in whole pixels.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a new native express ad capable of displaying at the specified point on the
        // screen in whole pixels.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Initiates a native express ad request.
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the view made by one of the create calls.
        /// </summary>
        void ShowNativeExpressAdView();

        /// <summary>
        /// Hides the view; DestroyNativeExpressAdView is the separate call that tears it down.
        /// </summary>
        void HideNativeExpressAdView();

        /// <summary>
        /// Tears down the view made by a create call.
        /// </summary>
        void DestroyNativeExpressAdView();
    }
}
