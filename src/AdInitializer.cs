/*
 * Creates one banner, one interstitial and one rewarded-video handler, and gives the rest of the
 * game a single entry point for ads. Awake builds the handlers through initAds, passing each the
 * FacebookTracking component from this GameObject, and prepares the rewarded video. Start then
 * requests the banner and an interstitial. Show picks a handler by AdType, and the register
 * methods forward caller delegates to the video or interstitial events. clearAds and removeAds
 * destroy ads but leave the handler fields set.
 */
using System;
using UnityEngine;

public class AdInitializer : MonoBehaviour {

    private RewardedVideoHandler _videoHandler;
    private InterstitialHandler _interstitialHandler;
    private BannerHandler _bannerHandler;

    private InternetChecker _internetChecker;

    void Awake()
    {
        initAds();
        if(_videoHandler != null)
        {
            _videoHandler.PrepareRewardedVideo();
        }
    }

    private void Start()
    {
        // always preload banner
        _bannerHandler.RequestBanner();
        _interstitialHandler.RequestInterstitial();
    }

    #region Public Functions 
    /// <summary>
    /// A handler is created only while its field is null, so a second call keeps the existing
    /// handlers and their subscribed events.
    /// </summary>
    public void initAds()
    {
        if (_bannerHandler == null)
        {
            _bannerHandler = new BannerHandler();
            _bannerHandler.setFacebookTracking(GetComponent<FacebookTracking>());
        }

        if (_interstitialHandler == null)
        {
            _interstitialHandler = new InterstitialHandler();
            _interstitialHandler.setFacebookTracking(GetComponent<FacebookTracking>());
        }

        if (_videoHandler == null)
        {
            _videoHandler = new RewardedVideoHandler();
            _videoHandler.setFacebookTracking(GetComponent<FacebookTracking>());
        }
    }

    /// <summary>
    /// The fields stay non-null after this, so a later initAds call will not build fresh handlers.
    /// </summary>
    public void clearAds()
    {
        if (_bannerHandler != null)
        {
            _bannerHandler.DestroyBanner();
        }

        if (_interstitialHandler != null)
        {
            _interstitialHandler.DestroyInterstitial();
        }

        if (_videoHandler != null)
        {
            _videoHandler.DestroyVideo();
        }
    }

    public bool isVideoLoaded()
    {
        return _videoHandler.isVideoLoaded();
    }

    public void askForVideo()
    {
        _videoHandler.RequestRewardedVideo();
    }

    public void askForInterstitial()
        {
            _interstitialHandler.RequestInterstitial();
        }

    /// <summary>
    /// Returns the chosen handler's own Show result; any AdType other than video or interstitial
    /// falls to default and returns false.
    /// </summary>
    public bool Show(AdType _adtype)
    {
        bool adDisplayed = false;
        Debug.Log("Ad shown "+ _adtype);
        
        switch (_adtype)
        {
            case AdType.video:
                adDisplayed = _videoHandler.Show();
                break;
            case AdType.interstitial:
                adDisplayed = _interstitialHandler.Show();
                break;
            default:
                break;
        }

        return adDisplayed;
    }

    public void AddRewardEventHandler(EventHandler<GoogleMobileAds.Api.Reward> _eventHandler)
    {
        _videoHandler.addOnAdRewardedEvent(_eventHandler);
    }

    public void AddClosedVideoEventHandler(EventHandler<EventArgs> _eventHandler)
    {
        _videoHandler.addOnAdClosedEvent( _eventHandler);
    }

    /// <summary>
    /// The delegate goes on the interstitial's open event, and the matching UnRegister call removes
    /// it from that same event.
    /// </summary>
    public void RegisterEndAdLoaderCallback(EventHandler<EventArgs> _eventHandler)
    {
        _interstitialHandler.addOnAdOpenEvent(_eventHandler);
    }

    public void UnRegisterEndAdLoaderCallback(EventHandler<EventArgs> _eventHandler)
    {
        _interstitialHandler.removeOnAdOpenEvent(_eventHandler);
    }

    public void RegisterAdEndedCallback(EventHandler<EventArgs> _eventHandler)
    {
         _interstitialHandler.addOnAdClosedEvent(_eventHandler);
    }

    public void UnRegisterAdEndedCallback(EventHandler<EventArgs> _eventHandler)
    {
        _interstitialHandler.removeOnAdClosedEvent(_eventHandler);
    }

    /// <summary>
    /// Unlike clearAds, this hides the banner before destroying it and leaves the rewarded-video
    /// handler untouched.
    /// </summary>
    public void removeAds()
    {
        if (_bannerHandler != null)
        {
            _bannerHandler.HideBanner();
            _bannerHandler.DestroyBanner();
        }
        if (_interstitialHandler != null)
        {
            _interstitialHandler.DestroyInterstitial();
        }
    }

    #endregion
}
