/*
 * Drives a rewarded-video button. The button stays dimmed and ignores clicks until AdInitializer
 * reports a loaded video and the player has started a level; it then lights up, and a click hands
 * off to LifeHandler to play the video. Update keeps polling show while the button is deactivated,
 * so it re-enables itself once a video loads. Two PlayerPrefs flags persist across sessions:
 * whether the hint text was dismissed, and whether any level was started.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class ContinueButton : MonoBehaviour {

    [SerializeField] private GameObject messageText;
    [SerializeField] private Animator heartAnimator;
    [SerializeField] private PanelAlpha parentPanel;
    [SerializeField] private bool hideTextAnyway;

    /// <summary>
    /// Each PlayerPrefs key stores 1 when its flag is set; an absent key reads as 0.
    /// </summary>
    string hideButtonTextKey = "rewardedVideoTextHidden";
    string hasStartAtLeastOneLevelKey = "firstLevelStarted";

    LifeHandler lifeHandler;
    AdInitializer adHandler;

    int hideButtonText;
    int hasStartAtLeastOneLevel;

    bool deactivated = true;

    // Use this for initialization
    void Start()
    {
        AdInitializer[] adHandlerTemp = FindObjectsOfType<AdInitializer>();
        if (adHandlerTemp.Length > 0)
        {
            adHandler = adHandlerTemp[0].gameObject.GetComponent<AdInitializer>();
        }

        hideButtonText = PlayerPrefs.GetInt(hideButtonTextKey, 0);
        hasStartAtLeastOneLevel = PlayerPrefs.GetInt(hasStartAtLeastOneLevelKey, 0);
        if (hideButtonText == 1 || hideTextAnyway)
        {
            messageText.SetActive(false);
        }
        else
        {
            messageText.SetActive(true);
        }
        LifeHandler[] lifeHandlerTemp = FindObjectsOfType<LifeHandler>();
        if (lifeHandlerTemp.Length > 0)
        {
            lifeHandler = lifeHandlerTemp[0];
        }
        show();
    }

    public void cliked()
    {
        if (deactivated)
        {
            return;
        }

        hideText();
        lifeHandler.showRewardedVideo();

        // Setting deactivated here makes Update resume polling show, which re-enables the button
        // once isVideoLoaded reports true.
        disable();
        if (adHandler != null && FB.IsInitialized)
        {
            // facebook
            adHandler.GetComponent<FacebookTracking>().userHasClickButton("Rewarded Button");
            adHandler.GetComponent<FacebookTracking>().LogContinueButtonClicked(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel, LevelData.si_currentRoom, SceneManager.GetActiveScene().name);
        }
    }

	/// <summary>
	/// The default 0.5 gives a dimmed but visible button; show passes 0 to hide it entirely before
	/// any level has been started.
	/// </summary>
	public void disable(float _alpha = 0.5f)
    {
        deactivated = true;
        heartAnimator.enabled = false;
        parentPanel.GetComponent<CanvasGroup>().alpha = _alpha;
    }

    public void enable()
    {
        deactivated = false;
        heartAnimator.enabled = true;
        parentPanel.GetComponent<CanvasGroup>().alpha = 1;

    }

    public void hideText()
    {
        messageText.SetActive(false);
        PlayerPrefs.SetInt(hideButtonTextKey, 1);
        hideButtonText = 1;
    }

	/// <summary>
	/// Three outcomes: a loaded video plus a started level enables the button and logs it as shown;
	/// a started level without a video dims it to 0.5; otherwise it is invisible at alpha 0. Update
	/// calls this only while deactivated and enable clears that flag, so the shown event is logged
	/// once per transition rather than every frame.
	/// </summary>
	public void show()
    {
        bool videoLoaded = adHandler != null && adHandler.isVideoLoaded();
        if (videoLoaded && hasStartAtLeastOneLevel == 1)
        {
            enable();
            if (FB.IsInitialized)
            {
                // facebook
                adHandler.GetComponent<FacebookTracking>().LogContinueButtonShown(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel, LevelData.si_currentRoom, SceneManager.GetActiveScene().name);
            }
        } else if(hasStartAtLeastOneLevel == 1) {
            
            disable();

        } else
        {
            disable(0);
        }
    }


    // Update is called once per frame
    void Update () {
        if(deactivated)
        {
            show();
        }
	}
}
