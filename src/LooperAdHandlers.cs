/*
 * Wraps the three Google Mobile Ads formats the game uses: rewarded video, interstitial and
 * banner. Each handler builds its ad request with a "color_bg" extra and subscribes to the ad's
 * lifecycle events. When the user leaves the app through an ad, it reports the click to an
 * optional FacebookTracking, passing the ad type and the level type or scene name. The rewarded
 * and interstitial handlers reload after their ad closes and drop their ad after a failed load, so
 * the next Show or Request call starts a fresh load. Interstitial and banner requests are skipped
 * entirely when LevelData.hasNoAds() is true.
 */
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class RewardedVideoHandler
{
    /// <summary>
    /// Keeps the event handlers from being attached twice. The video object is a shared SDK
    /// instance that survives DestroyVideo, so running PrepareRewardedVideo again would otherwise
    /// stack duplicate handlers.
    /// </summary>
    private bool rewardBasedEventHandlersSet;

    private RewardBasedVideoAd rewardBasedVideo;
    private FacebookTracking _facebookTracking;
    /// <summary>
    /// Set when the video opens and cleared by every new load request; while it is set, Show
    /// refuses to show and asks for a reload instead.
    /// </summary>
    private bool videoOpened;

    public RewardedVideoHandler()
    {
        PrepareRewardedVideo();
    }

    /// <summary>
    /// Starts a load unless a video is already loaded, first fetching the SDK instance again if a
    /// failed load cleared the field.
    /// </summary>
    public void RequestRewardedVideo()
    {
        if (rewardBasedVideo != null)
        {
            if (rewardBasedVideo.IsLoaded())
            {
                return;
            }
        }

        if (rewardBasedVideo == null)
        {
            PrepareRewardedVideo();
        }

        string videoId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        videoOpened = false;
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.LoadAd(this.createSimpleAdRequest(), videoId);
        }
    }


    private AdRequest createSimpleAdRequest()
    {
        AdRequest.Builder request = new AdRequest.Builder();
        return request.AddExtra("color_bg", "9B30FF").Build();
    }


    /// <summary>
    /// Takes the SDK's shared RewardBasedVideoAd instance and subscribes the internal event
    /// handlers only on this handler's first call.
    /// </summary>
    public void PrepareRewardedVideo()
    {
        // reward based video
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
            rewardBasedEventHandlersSet = true;
        }
    }

    public void setFacebookTracking(FacebookTracking facebookTracking)
    {
        _facebookTracking = facebookTracking;
    }

    public bool isVideoLoaded()
    {
        return rewardBasedVideo != null && rewardBasedVideo.IsLoaded() == true;
    }

    /// <summary>
    /// Returns true only when a loaded, not yet opened video was shown. With no ad object, or after
    /// the current video has opened, it starts a reload and returns false; if a load is still
    /// pending it does nothing and returns false.
    /// </summary>
    public bool Show()
    {
        bool ret = false;

        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded() && !videoOpened)
        {
            rewardBasedVideo.Show();
            ret = true;
        }
        else if (rewardBasedVideo == null || videoOpened)
        {
            RequestRewardedVideo();
        }

        return ret;
    }

    /// <summary>
    /// Only drops the reference; the SDK instance and its subscribed handlers stay alive, and the
    /// next request picks the instance up again.
    /// </summary>
    public void DestroyVideo()
    {
        rewardBasedVideo = null;
    }

    /// <summary>
    /// Removing before adding stops repeated registrations of the same handler from firing it more
    /// than once; does nothing while the field is null, such as right after a failed load.
    /// </summary>
    public void addOnAdRewardedEvent(EventHandler<Reward> eventHandler)
    {
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdRewarded -= eventHandler;
            rewardBasedVideo.OnAdRewarded += eventHandler;
        }
    }

    public void addOnAdClosedEvent(EventHandler<EventArgs> eventHandler)
    {
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdClosed -= eventHandler;
            rewardBasedVideo.OnAdClosed += eventHandler;
        }
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs e)
    {
        UnityEngine.Debug.Log("Video Opened");
        videoOpened = true;
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs e)
    {
        UnityEngine.Debug.Log("Video Started");
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        UnityEngine.Debug.Log("Video Closed");

        // Reloading here also clears videoOpened, so the next Show can succeed once the new video
        // arrives.
        this.RequestRewardedVideo();
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs e)
    {
        if(_facebookTracking != null){
            // Reports the click with the current level type as the second label.
            _facebookTracking.LogAdClicked("rewarded video", LevelData.lt_levelType.ToString(), string.Empty);
        }
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        // Clearing the field makes the next Show or RequestRewardedVideo call prepare and load
        // again.
        this.DestroyVideo();
    }

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs e)
    {
        UnityEngine.Debug.Log("Video Loaded");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {

    }
}

public class InterstitialHandler
{
    private InterstitialAd interstitial;
    private FacebookTracking _facebookTracking;
    private bool interstitialOpened;

    /// <summary>
    /// Caller callbacks kept so they can be attached again to every new InterstitialAd that
    /// RequestInterstitial creates; only one is stored per event.
    /// </summary>
    private EventHandler<EventArgs> onCloseDelegate;
    private EventHandler<EventArgs> onOpenDelegate;

    public InterstitialHandler(){ }
    

    /// <summary>
    /// Each request destroys any previous ad, builds a new InterstitialAd, then subscribes both the
    /// internal handlers and the stored caller delegates to it.
    /// </summary>
    public void RequestInterstitial()
    {
        if(LevelData.hasNoAds()){
            return;
        }

        string interstitialId =
                        "YOUR_INTERSTITIAL_AD_UNIT_ID";

        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }
        this.interstitial = null;
        this.interstitial = new InterstitialAd(interstitialId);
        this.interstitial.OnAdLoaded += HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += HandleInterstitialOpened;
        if (this.onOpenDelegate != null)
        {
            this.interstitial.OnAdOpening += this.onOpenDelegate;
        }
        this.interstitial.OnAdClosed += HandleInterstitialClosed;
        if (this.onCloseDelegate != null)
        {
            this.interstitial.OnAdClosed += this.onCloseDelegate;
        }
        this.interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        UnityEngine.Debug.Log("start loading interstial");
        this.interstitialOpened = false;
        interstitial.LoadAd(this.createAdRequest());
    }
    
    public void setFacebookTracking(FacebookTracking facebookTracking)
    {
        _facebookTracking = facebookTracking;
    }
    
    private AdRequest createAdRequest()
    {
        AdRequest.Builder request = new AdRequest.Builder();
        return request.AddExtra("color_bg", "9B30FF").Build();
    }

    /// <summary>
    /// Shows only a loaded ad, and starts a new request when there is no ad object, for example
    /// after a failed load; while a load is pending it returns false.
    /// </summary>
    public bool Show()
    {
        bool ret = false;

        if (this.interstitial != null && this.interstitial.IsLoaded() && !this.interstitialOpened)
        {
            UnityEngine.Debug.Log("interstitial should show");
            this.interstitial.Show();
            ret = true;
        }
        else if (this.interstitial == null || this.interstitialOpened)
        {
            this.RequestInterstitial();
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// A second call does nothing, because the field is nulled after the first.
    /// </summary>
    public void DestroyInterstitial()
    {
        if (this.interstitial == null) { return; }
        this.interstitial.Destroy();
        this.interstitial = null;
    }
    
    /// <summary>
    /// Attaches to the current ad, if any, and stores the delegate for future ads; a later call
    /// replaces the stored delegate.
    /// </summary>
    public void addOnAdOpenEvent(EventHandler<EventArgs> _eventHandler)
    {
        if (this.interstitial != null)
        {
            this.interstitial.OnAdOpening += _eventHandler;
        }
        this.onOpenDelegate = _eventHandler;
    }

    /// <summary>
    /// Clears the stored delegate whatever argument is passed, so no future ad gets an open
    /// callback.
    /// </summary>
    public void removeOnAdOpenEvent(EventHandler<EventArgs> _eventHandler)
    {
        if (this.interstitial != null)
        {
            this.interstitial.OnAdOpening -= _eventHandler;
        }
        this.onOpenDelegate = null;
    }

    public void addOnAdClosedEvent(EventHandler<EventArgs> _eventHandler)
    {
        if (this.interstitial != null)
        {
            this.interstitial.OnAdClosed += _eventHandler;
        }

        this.onCloseDelegate = _eventHandler;
    }

    public void removeOnAdClosedEvent(EventHandler<EventArgs> _eventHandler)
    {
        if (this.interstitial != null)
        {
            this.interstitial.OnAdClosed -= _eventHandler;
        }

        this.onCloseDelegate = null;
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Nulling the ad makes the next Show call start a fresh request.
        this.DestroyInterstitial();
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    private void HandleInterstitialClosing(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Loads the next interstitial right away, so one is ready for the following Show.
        this.RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        UnityEngine.Debug.Log("interstitial left" + args);
        UnityEngine.Debug.Log(interstitial.ToString());
        if(_facebookTracking != null){
            // Labels the click as "interstitial" with the current level type.
            _facebookTracking.LogAdClicked("interstitial", LevelData.lt_levelType.ToString(), string.Empty);
        }
    }
}


public class BannerHandler
{
    private BannerView banner;
    private FacebookTracking _facebookTracking;

    public BannerHandler(){ }

    /// <summary>
    /// Builds a new smart banner at the top of the screen and loads it; LevelData.hasNoAds() skips
    /// it entirely.
    /// </summary>
    public void RequestBanner()
    {
        if (LevelData.hasNoAds())
        {
            return;
        }

        string bannerId =
        "YOUR_BANNER_AD_UNIT_ID";

        DestroyBanner();
        banner = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Top);
        banner.OnAdLoaded += this.HandleAdLoaded;
        banner.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        banner.OnAdOpening += this.HandleAdOpened;
        banner.OnAdClosed += this.HandleAdClosed;
        banner.OnAdLeavingApplication += this.HandleAdLeftApplication;

        banner.LoadAd(this.createAdRequest());
    }
    
    public void setFacebookTracking(FacebookTracking facebookTracking)
    {
        _facebookTracking = facebookTracking;
    }

    /// <summary>
    /// Hides the view without releasing it; DestroyBanner releases it.
    /// </summary>
    public void HideBanner()
    {
        if (this.banner == null) { return; }
        this.banner.Hide();
    }

    public void DestroyBanner()
    {
        if (this.banner == null) { return; }
        this.banner.Destroy();
        this.banner = null;
    }

    /// <summary>
    /// Marks the simulator and the listed device IDs as test devices, so those devices receive test
    /// ads, and adds the same "color_bg" extra as the other requests.
    /// </summary>
    private AdRequest createAdRequest()
    {
        AdRequest.Builder request = new AdRequest.Builder();
        return request.AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("TEST_DEVICE_ID_1")
            .AddTestDevice("TEST_DEVICE_ID_2")
            .AddTestDevice("TEST_DEVICE_ID_3")
            .AddTestDevice("TEST_DEVICE_ID_4")
            .AddTestDevice("TEST_DEVICE_ID_5")
            .AddTestDevice("TEST_DEVICE_ID_6")
            .AddExtra("color_bg", "9B30FF").Build();
    }

    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }

    private void HandleAdClosing(object sender, EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        if(_facebookTracking != null){
            Scene activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            // Unlike the other handlers, the banner reports the active scene's name as the second
            // label.
            _facebookTracking.LogAdClicked("banner", activeScene.name, string.Empty);
        }
    }
}
