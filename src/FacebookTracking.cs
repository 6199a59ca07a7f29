/*
 * Wraps the Facebook SDK's app-event logging for the game. Awake loads PlayerStatistics and checks
 * for a jailbroken device. It then activates the app at once or after FB.Init completes, and logs
 * the player's group only when the load reported a new user. Lifecycle hooks reactivate the app on
 * resume and log the quit event. Each public Log method fills a fresh string-to-object dictionary
 * from its arguments and LevelData and sends one named event. Purchase events use separate event
 * names when the device was flagged as jailbroken.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Advertisements;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class FacebookTracking : MonoBehaviour
{

	/// <summary>
	/// Computed once in Awake; the purchase loggers read it to choose between the normal and the
	/// JailBroken event names.
	/// </summary>
	bool jailBroken;

    private static InitDelegate initDelegate;

    private void Awake()
    {
        // load returns true for a new user; the init callback below captures this local, so the
        // group is logged only once the SDK is ready.
        bool isNewUser = PlayerStatistics.load();

        jailBroken = isJailBroken();
        // Both branches run the same steps; when the SDK is not yet initialized, the steps are
        // deferred into FB.Init's completion callback so they run only after initialization
        // finishes.
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            askForNotification();
            if (isNewUser)
            {
                LogPlayerGroup(PlayerStatistics.GetPlayerGroup());
                isNewUser = false;
            }
        }
        else
        {
            //Handle FB.Init
            FB.Init(() =>
            {
                // Signal an app activation App Event
                FB.ActivateApp();
                askForNotification();
                if (isNewUser)
                {
                    LogPlayerGroup(PlayerStatistics.GetPlayerGroup());
                    isNewUser = false;
                }
            },
            OnHideUnity);
            
        }

    }

    /// <summary>
    /// Passed to FB.Init as the hide-Unity callback: timeScale 0 freezes time-scaled gameplay while
    /// the game is hidden, and 1 restores normal speed.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    public void askForNotification()
    {
    }


    /// <summary>
    /// pauseStatus is false when the app returns to the foreground. Each resume reactivates the
    /// app, initializing the SDK first if needed; going to the background does nothing here.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Check the pauseStatus to see if we are in the foreground
        // or background
        if (!pauseStatus)
        {
            //app resume
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.ActivateApp();
                },
                OnHideUnity);
            }
        }
    }
    /// <summary>
    /// Statistics are saved only when the SDK is initialized, because the save shares its guard
    /// with the quit event.
    /// </summary>
    void OnApplicationQuit()
    {
        if (FB.IsInitialized)
        {
            PlayerStatistics.save();
            userStoppedGame();

        }
    }

    public bool checkLogIn()
    {
        if (FB.IsLoggedIn)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A fresh dictionary per call keeps parameters from carrying over between events; passing null
    /// as the value logs the event without a numeric value to sum.
    /// </summary>
    public void LogAdClicked(string _type, string _where, string _who)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Where"] = _where;
        parameters["Type"] = _type;
        parameters["Who"] = _who;

        FB.LogAppEvent(
            "Ad clicked",
            null,
            parameters
        );
    }

    /// <summary>
    /// Reward Taken here and Reward Printed below use the same Where and Type keys, so the two
    /// events can be compared per placement.
    /// </summary>
    public void LogGotReward(string _type, string _where)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Where"] = _where;
        parameters["Type"] = _type;

        FB.LogAppEvent(
            "Reward Taken",
            null,
            parameters
        );
    }

    public void LogPrintedReward(string _type, string _where)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Where"] = _where;
        parameters["Type"] = _type;

        FB.LogAppEvent(
            "Reward Printed",
            null,
            parameters
        );
    }

    public void LogRewardCheater(string _type)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type;

        FB.LogAppEvent(
            "Cheater Spotted",
            null,
            parameters
        );
    }

    public void LogPurchaseShown(string _where)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Where"] = _where;

        FB.LogAppEvent(
            "Purchase Displayed",
            null,
            parameters
        );
    }

    /// <summary>
    /// Purchase holds the caller's product id and Where holds the screen it was clicked on.
    /// </summary>
    public void LogPurchaseButtonClicked(string _where, string _purchaseId)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Purchase"] = _purchaseId;
        parameters["Where"] = _where;

        FB.LogAppEvent(
            "Purchase Button Clicked",
            null,
            parameters
        );
    }

    /// <summary>
    /// The event value is the localized price cast from decimal to float. Product metadata and
    /// progress from LevelData go in as parameters; World is one less than the next unlockable
    /// world, e.g. 3 when world 4 is next.
    /// </summary>
    public void LogInitiatedPurchase(Product _product)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["ContentID"] = _product.definition.storeSpecificId;
        parameters["Description"] = _product.metadata.localizedDescription;
        parameters["Product Title"] = _product.metadata.localizedTitle;
        parameters["Num Items"] = 1;
        parameters["Currency"] = _product.metadata.isoCurrencyCode;
        parameters["Num Levels Achieved"] = LevelData.levelsDone();
        parameters["World"] = LevelData.getNextWorldUnlockable() - 1;

        // Jailbroken devices log under a different event name, so their checkouts are counted
        // apart from the regular ones.
        if (!jailBroken)
        {
            FB.LogAppEvent(
            "Initiated Checkout",
            (float)_product.metadata.localizedPrice,
            parameters
            );
        }
        else
        {
            parameters["Currency"] = _product.metadata.isoCurrencyCode;
            FB.LogAppEvent(
            "JailBroken Initiated Checkout",
            (float)_product.metadata.localizedPrice,
            parameters
            );
        }
    }

    /// <summary>
    /// On regular devices FB.LogPurchase receives price and currency as arguments, so Currency is
    /// added to the dictionary only in the jailbroken branch. That branch logs a plain app event
    /// with the price as its value.
    /// </summary>
    public void LogPurchase(Product _product)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["ContentID"] = _product.definition.storeSpecificId;
        parameters["Description"] = _product.metadata.localizedDescription;
        parameters["Product Title"] = _product.metadata.localizedTitle;
        parameters["Num Items"] = 1;
        parameters["Transaction Identifier"] = _product.transactionID;
        parameters["Num Levels Achieved"] = LevelData.levelsDone();
        parameters["World"] = LevelData.getNextWorldUnlockable() - 1;

        if (!jailBroken)
        {
            FB.LogPurchase(
            (float)_product.metadata.localizedPrice,
            _product.metadata.isoCurrencyCode,
            parameters
            );
        }
        else
        {
            parameters["Currency"] = _product.metadata.isoCurrencyCode;
            FB.LogAppEvent(
            "JailBroken Purchase",
            (float)_product.metadata.localizedPrice,
            parameters
            );
        }
    }

    /// <summary>
    /// Same parameters as LogInitiatedPurchase, plus the caller's reason under the why key.
    /// </summary>
    public void LogPurchaseCanceled(Product _product, string _reason)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["ContentID"] = _product.definition.storeSpecificId;
        parameters["Description"] = _product.metadata.localizedDescription;
        parameters["Product Title"] = _product.metadata.localizedTitle;
        parameters["Num Items"] = 1;
        parameters["Currency"] = _product.metadata.isoCurrencyCode;
        parameters["Num Levels Achieved"] = LevelData.levelsDone();
        parameters["World"] = LevelData.getNextWorldUnlockable() - 1;
        parameters["why"] = _reason;
        if (!jailBroken)
        {
            FB.LogAppEvent(
            "Purchase Canceled",
            (float)_product.metadata.localizedPrice,
            parameters
            );
        }
        else
        {
            parameters["Currency"] = _product.metadata.isoCurrencyCode;
            FB.LogAppEvent(
            "JailBroken Purchase Canceled",
            (float)_product.metadata.localizedPrice,
            parameters
            );
        }
    }

    /// <summary>
    /// Uses the SDK's standard rating event name and fb_ parameter keys; the rating is the event
    /// value, on a scale whose maximum is declared as 5.
    /// </summary>
    public void LogRatedEvent(double ratingGiven)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["fb_content_type"] = "App";
        parameters["fb_content_id"] = "NotNot app";
        parameters["fb_max_rating_value"] = 5;

        FB.LogAppEvent(
            "fb_mobile_rate",
            (float)ratingGiven,
            parameters);
    }

    public void LogRatePanel()
    {
        FB.LogAppEvent(
            "Rate Displayed"
            );
    }

    public void LogAdSeenEvent(string _type, string _where)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["Where"] = _where;

        FB.LogAppEvent(
            "Ad Seen",
            null,
            parameters);
    }

    /// <summary>
    /// Enums are sent by name through ToString; the int arguments, including the flag-like
    /// game-over and first-time values, go in as plain numbers.
    /// </summary>
    public void LogLevelAchieved(LevelType _type, int _world, int _level, int _rank, int _gameover, int _firstTime, int _nbContinue, int _nbInterstitials, int _retry)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["World"] = _world;
        parameters["Level"] = _level;
        parameters["Rank"] = _rank;
        parameters["Game Over"] = _gameover;
        parameters["First Time"] = _firstTime;
        parameters["Continues"] = _nbContinue;
        parameters["Interstitials"] = _nbInterstitials;
        parameters["Retry"] = _retry;

        FB.LogAppEvent(
            "Level Achieved",
            null,
            parameters
        );
    }

    /// <summary>
    /// _accepted becomes the event's numeric value, so summing it counts accepted continues; Where
    /// defaults to Game Over.
    /// </summary>
    public void LogContinue(int _accepted, LevelType _type, int _world, int _level, int _room, string _where = "Game Over")
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["World"] = _world;
        parameters["Level"] = _level;
        parameters["Room"] = _room;
        parameters["Where"] = _where;

        FB.LogAppEvent(
            "Continue",
            _accepted,
            parameters
        );
    }

    /// <summary>
    /// This button event and the Shown one below both carry value 1, so their sums count clicks and
    /// impressions. ContinueButton passes the active scene name as _where.
    /// </summary>
    public void LogContinueButtonClicked(LevelType _type, int _world, int _level, int _room, string _where)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["World"] = _world;
        parameters["Level"] = _level;
        parameters["Room"] = _room;
        parameters["Where"] = _where;

        FB.LogAppEvent(
            "Rewarded Video Button Clicked",
            1f,
            parameters
        );
    }

    public void LogContinueButtonShown(LevelType _type, int _world, int _level, int _room, string _where)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["World"] = _world;
        parameters["Level"] = _level;
        parameters["Room"] = _room;
        parameters["Where"] = _where;

        FB.LogAppEvent(
            "Rewarded Video Button Shown",
            1f,
            parameters
        );
    }

    /// <summary>
    /// LifeHandler calls this after a rewarded video has granted its life; the value of 1 per call
    /// lets views be summed.
    /// </summary>
    public void userHasSeenVideo(LevelType _type, int _world, int _level, int _room, string _where = "Game Over")
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["World"] = _world;
        parameters["Level"] = _level;
        parameters["Room"] = _room;
        parameters["Where"] = SceneManager.GetActiveScene().name;

        FB.LogAppEvent(
            "Rewarded Video Seen",
            1f,
            parameters
        );
    }

    /// <summary>
    /// Sent from OnApplicationQuit with no parameters.
    /// </summary>
    public void userStoppedGame()
    {
        FB.LogAppEvent(
            "Application Quit"
        );
    }

    public void userHasStartedLevel(int _world, int _level, LevelType _type)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["World"] = _world;
        parameters["Level"] = _level;

        FB.LogAppEvent(
            "Level Started",
            null,
            parameters
        );
    }

    public void userHasDied(int _world, int _level, int _room, LevelType _type)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["World"] = _world;
        parameters["Level"] = _level;
        parameters["Room"] = _room;

        FB.LogAppEvent(
            "Game Over",
            null,
            parameters
        );
    }

    /// <summary>
    /// Where defaults to replay when the caller gives none.
    /// </summary>
    public void LogInterstitial(LevelType _type, int _world, int _level, int _room, string _where = "replay")
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["World"] = _world;
        parameters["Level"] = _level;
        parameters["Room"] = _room;
        parameters["Where"] = _where;

        FB.LogAppEvent(
            "Interstitial Seen",
            null,
            parameters
        );
    }

    public void userHasClickButton(string _buttonName)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Name"] = _buttonName;

        FB.LogAppEvent(
            "Button Clicked",
            null,
            parameters
        );
    }

    /// <summary>
    /// The high score is sent as the event value rather than as a parameter, so it can be
    /// aggregated.
    /// </summary>
    public void LogHighScore(LevelType _type, int _world, int _level, int _highscore)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Type"] = _type.ToString();
        parameters["World"] = _world;
        parameters["Level"] = _level;

        FB.LogAppEvent(
            "Highscore",
            _highscore,
            parameters
        );
    }

    /// <summary>
    /// Awake calls this only when PlayerStatistics.load reported a new user.
    /// </summary>
    public void LogPlayerGroup(int _playerGroup)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["Group"] = _playerGroup;

        FB.LogAppEvent(
            "User Group",
            null,
            parameters
        );
    }

    /// <summary>
    /// Returns true when any path in the fixed list exists on the file system; the loop checks
    /// every path even after a match, and the result is false when none exist.
    /// </summary>
    bool isJailBroken()
    {
        string[] files = new string[] {
        "/Applications/Cydia.app",
 "/private/var/lib/cydia",
 "/private/var/tmp/cydia.log",
 "/System/Library/LaunchDaemons/com.saurik.Cydia.Startup.plist",
 "/usr/libexec/sftp-server",
 "/usr/bin/sshd",
 "/usr/sbin/sshd",
 "/Applications/FakeCarrier.app",
 "/Applications/SBSettings.app",
     "/Applications/WinterBoard.app",
};


        bool jailBroken = false;

        for (int i = 0; i < files.Length; i++)
        {
            if (File.Exists(files[i]))
            {
                jailBroken = true;
            }
        }

        return jailBroken;
    }
}
