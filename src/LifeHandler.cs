/*
 * Tracks the player's life count and turns rewarded-video results into extra lives. lives holds
 * the target count, and displayedLives moves toward it in Update, so the on-screen number ticks
 * with a short pulse at each change. Videos are started through AdInitializer, which only
 * setAdHandler assigns. The ad callbacks merely set the videoClosed and lifeReward flags, and
 * Update acts on them: it continues the game through ContinuePanel or shows the reward panel.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LifeHandler : MonoBehaviour
{
    /// <summary>
    /// A float so it can move by speed lives per second; the text shows it rounded.
    /// </summary>
    float displayedLives;
    int lives = 1;
    float speed = 20;

    float animationDuration = 2;


    [SerializeField] private Text lifeText;
    [SerializeField] private RewardPanel rewardPanel;
    [SerializeField] private GameObject continueButton;

    [SerializeField] private GameObject _heartToHeart;
    [SerializeField] private  GameObject _panelToAttachTo;

    AdInitializer adHandler;
    bool eventHandlerSet;

    // resize des score
    float resizeStep;
    float resizeDuration = 0.15f;
    float upScale = 1f;

    /// <summary>
    /// Set to 1 by the ad callbacks and reset to 0 once handled, so a given close and reward pair
    /// is applied once.
    /// </summary>
    int lifeReward;
    int videoClosed;

    int heartCounter;

    bool videoSeen;

    public bool videoButtonShown = false;

    [SerializeField] ContinuePanel _continuePanel;

    bool isForContinue;

    public void setVideoSeen(bool seen)
    {
        videoSeen = seen;
    }

    public bool getVideoSeen()
    {
        return videoSeen;
    }

    // Use this for initialization
    void Start () {
        displayedLives = (LevelData.getLives());
        lives = LevelData.getLives();

        if (lifeText != null)
        {
            lifeText.text = displayedLives.ToString();
        }

    }

    // Update is called once per frame
    void Update()
    {

        if (displayedLives != lives)
        {
            // Example: lives 5, displayedLives 2, speed 20 gives sign +1. At 60 fps each frame
            // adds about 0.33, and the check below snaps the value to exactly 5 once it reaches or
            // passes 5.
            int sign = (int)Mathf.Sign(lives - displayedLives);

            displayedLives += sign * Time.deltaTime * speed;
            displayedLives = Mathf.Max(0, displayedLives);
            string currentLives = Mathf.RoundToInt(displayedLives).ToString();
            if (lifeText != null)
            {
                if (lifeText.text != currentLives)
                {
                    lifeText.text = currentLives;
                    upScale = 1.3f;
                    resizeStep = 0;
                }
            }

            // (displayed − target) × sign is non-negative exactly when the count has reached or
            // overshot the target in its direction of travel.
            if ((displayedLives - lives) * sign >= 0)
            {
                displayedLives = lives;
                lifeText.text = lives.ToString();
            }

        }

        // A text change sets upScale to 1.3 and resizeStep to 0, so over 0.15 s the text shrinks
        // back from 1.3 to scale 1.
        if (resizeStep < resizeDuration)
        {

            float s = Mathf.Lerp(upScale, 1, resizeStep / resizeDuration);

            resizeStep += Time.deltaTime;
            lifeText.transform.localScale = new Vector3(s, s, 1);
        }
        else
        {

            lifeText.transform.localScale = new Vector3(1, 1, 1);
        }

        // In continue mode, a closed video without a reward restarts the continue countdown.
        // Otherwise an unrewarded close is left as is until the next showRewardedVideo clears it.
        if (isForContinue)
        {
            if (videoClosed == 1)
            {
                // must reward
                if (lifeReward == 1)
                {
                    
                    activeateContinueForVideo();
                    // player has seen the video so do not show it anymore
                }else
                {
                    restartContinue();
                }
            }
        }
        else
        {
            if (videoClosed == 1)
            {
                // must reward
                if (lifeReward == 1)
                {
                    activateRewardForVideo();
                    // player has seen the video so do not show it anymore
                }


            }
        }

    }

    /// <summary>
    /// Adds one life in LevelData and resumes the game through the continue panel. It clears
    /// isForContinue and both flags so Update does not apply the reward again.
    /// </summary>
    public void activeateContinueForVideo()
    {
        videoSeen = true;
        isForContinue = false;

        int rewardAmount = 1;
        

        int livesInHand = LevelData.getLives();
        int total = livesInHand + rewardAmount;

        LevelData.setLives(total);

        _continuePanel.continueGame(rewardAmount);
        videoClosed = 0;
        lifeReward = 0;

        adHandler.GetComponent<FacebookTracking>().userHasSeenVideo(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel, LevelData.si_currentRoom, "Game Over");
    }

    public void restartContinue()
    {
        videoClosed = 0;
        lifeReward = 0;

        _continuePanel.GetComponentInChildren<Counter>().continu();
    }

    public void activateRewardForVideo()
    {
        videoSeen = true;

        int rewardAmount = 1;


        int livesInHand = LevelData.getLives();
        int total = livesInHand + rewardAmount;

        LevelData.setLives(total);
        rewardPanel.SetRewardQuantity(rewardAmount, 0.5f, "reward.win");
        videoClosed = 0;
        lifeReward = 0;

        adHandler.GetComponent<FacebookTracking>().userHasSeenVideo(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel, LevelData.si_currentRoom, "Game Over");
    }

    public int getLives()
    {
        return LevelData.getLives();
    }

    public void setPosition(int position)
    {
        Vector3 newPosition = this.transform.position;
        newPosition.Set(newPosition.x, position, newPosition.z);
        this.transform.position = newPosition;
    }

    public void setAdHandler(AdInitializer _adHandler)
    {
        adHandler = _adHandler;
    }

    public bool hasRemainingLifes()
    {
        return LevelData.getLives() > 0;
    }

    public void addLife(int _nbLife = 1)
    {
        lives += _nbLife;
        // The second term is always 10 for non-zero counts, so speed is max(N/2, 10) and the
        // animation lasts N/10 seconds up to a 2 s cap. For 10 lives that is 1 s; for 40 lives,
        // speed 20 gives 2 s.
        speed = Mathf.Max(_nbLife/animationDuration, _nbLife/(_nbLife * 0.1f));
        if (displayedLives == lives)
            lifeText.text = lives.ToString();

    }

    public void addLifeNow(int _nbLife = 1) 
    {
        lives += _nbLife;
        displayedLives = lives;
        lifeText.text = lives.ToString();
    }

    /// <summary>
    /// Spawns one flying heart per life, 0.05 s apart, through chained coroutines; heartCounter
    /// limits the chain to 22 hearts.
    /// </summary>
    public void AddAnimatedLife(int _nbLife)
    {
        heartCounter = 0;
        StartCoroutine(delayedAddLife(_nbLife, _nbLife));
    }

    public void removeLife(int _nbLife = 1)
    {
        lives -= _nbLife;
        speed = Mathf.Max(_nbLife / animationDuration, _nbLife / (_nbLife * 0.1f));
        if (displayedLives == lives)
        lifeText.text = lives.ToString();
    }

    public void removeLifeNow(int _nbLife = 1)
    {
        lives -= _nbLife;
        displayedLives = lives;
        lifeText.text = lives.ToString();
    }

    public IEnumerator delayedAddLife(int _nbLife, int _remainCount)
    {
        yield return new WaitForSeconds(0.05f);
        GameObject newHeart = Instantiate(_heartToHeart, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        newHeart.transform.SetParent(_panelToAttachTo.transform);
        _remainCount -= 1;
        if (_remainCount > 0 && heartCounter < 21)
        {
            heartCounter += 1;
            StartCoroutine(delayedAddLife(_nbLife, _remainCount));
        }

        // The whole count is added once, on the third heart, or on the last heart when there are
        // fewer than three. For 5 lives the third call has _remainCount 2, and 5−2−1 = 2 = min(2,
        // 4).
        if(_nbLife - _remainCount - 1 == Mathf.Min(2, _nbLife-1))
        {
            addLife(_nbLife);
        }
    }

    public void showContinueButton()
    {
        if (adHandler.isVideoLoaded())
        {
            videoButtonShown = true;
            continueButton.GetComponent<PanelAlpha>().show();
            foreach (AppearFromTo child in continueButton.GetComponentsInChildren<AppearFromTo>())
            {
                child.startMoving();
            }
            setVideoSeen(false);
        }

    }

    public void hideContinueButton(float _delay = 0f)
    {
        videoButtonShown = false;
        continueButton.GetComponent<PanelAlpha>().hide(_delay);
    }

    /// <summary>
    /// eventHandlerSet ensures the callbacks are subscribed only once per LifeHandler. Both flags
    /// are cleared before Show so results from an earlier video are not applied to this one.
    /// </summary>
    public void showRewardedVideo(bool _isForContinue = false)
    {
        isForContinue = _isForContinue;
        hideContinueButton(1f);
       
        if (adHandler != null)
        {
            if(!eventHandlerSet)
            {
                Debug.Log("setting handler");
                adHandler.AddClosedVideoEventHandler(onRewardedVideoClosed);
                adHandler.AddRewardEventHandler(onRewardReceived);

                eventHandlerSet = true;
            }
            
            videoClosed = 0;
            lifeReward = 0;

            adHandler.Show(AdType.video);
        }
    }

    /// <summary>
    /// Only flags the close; Update applies the outcome on a later frame.
    /// </summary>
    public void onRewardedVideoClosed(object sender, EventArgs e)
    {
        videoClosed = 1;
        Debug.Log("video closed");
    }

    public void onRewardReceived(object sender, GoogleMobileAds.Api.Reward e)
    {
        lifeReward = 1;
        Debug.Log("reward received");
    }
}
