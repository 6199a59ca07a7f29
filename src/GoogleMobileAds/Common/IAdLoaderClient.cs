namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // AdLoaderClient abstracts initiating new asynchronous requests to fetch the
    // specified ads. This abstraction is necessary because
    // the native code behind the Google Mobile Ads C# API can't be called
    // from this layer. The platforms that require special calls provide
    // an implementation of this interface.
    internal interface IAdLoaderClient
    {
        // Called when a request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when a custom native template ad is received.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads the specified ad asynchronously. When the request is finished,
        // an event is fired.
        void LoadAd(AdRequest request);
    }
}
