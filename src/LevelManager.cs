/*
 * Runs one play session of the cube-room game. On restart it seeds a GameRoomGenerator. Each
 * RoomDescription it yields becomes door colours, a word and a closing timer on the current Room,
 * and each move is checked against that description. On game over the run is scored, the solutions
 * are shown, a runner part is built, and control goes to the continue panel or an interstitial
 * depending on the level type. Start finds or creates one shared handler object and takes the ad,
 * purchase and tracking components from it. Update drives a one-shot delay timer for ads, and
 * continuing chains coroutines that rewind the parts and the character before the room resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Level-mode manager built on CubeManager; it overrides room generation, move checking and game
/// over for story and endless play.
/// </summary>
public class LevelManager : CubeManager
{
    public CubeController cubeController;
    public float RotationDuration = 0.3f;
    public RootManager rootManager;

    public Text gameOverHighscore;

    public GameObject _adHandler;
    public StorePanel _storePanel;
    public RewardPanel _rewardPanel;
    public GameObject _tutorial;
    private IEnumerator _tutoCoroutine;
    [SerializeField]
    private DoorColorBlindIndic topIndic;
    [SerializeField]
    private DoorColorBlindIndic bottomIndic;
    [SerializeField]
    private DoorColorBlindIndic leftIndic;
    [SerializeField]
    private DoorColorBlindIndic rightIndic;

    [SerializeField]
    private LifeHandler lifeHandler;
    [SerializeField]
    private PanelAlpha loadingBeforeAd;
    /// <summary>
    /// Set true in go when a move is accepted and cleared in reSpawnCharacter; showTutorial reads
    /// it.
    /// </summary>
    bool playerMoving;
    public bool isGameOver = false;
    //store word for the next room
    private string currentWord = string.Empty;
    /// <summary>
    /// Description the player must solve. It stays null until generateRoom runs and again when the
    /// generator has no further room; checkDirection then returns false and gameOver counts rooms
    /// with getRoomCountForTheEndOfTheGame.
    /// </summary>
    private RoomDescription m_currentRoom;
    private GameRoomGenerator m_roomGenerator;

    // Handles seeding in endless mode
    private Int32 seed = -1;

    //if we want to start the game before the generation of the first room
    private bool mb_firstRoom = true;

    //speed
    private bool fixedSpeed = false;//save if we are already at the minimum
                                    //speed meaning we don't need to speed up
    private float currentSpeedChangeStep = 0;
    //speed change step: basically the number of movements between 2 speed change for level 2
    private int speedChangeStep = 32;
    //minimum value of speed
    private float minSpeedThreshold = 0.7f;

    public GenerateRunnerPart generatePart;
    /// <summary>
    /// generateRoom clears this for each new room and handleLevelSpeedChange sets it, so the
    /// endless speed check in handleLevelChange runs at most once per room.
    /// </summary>
    private bool transitionPassed;
    /// <summary>
    /// True while the continue panel is pending or shown; restartGame() does nothing while it is
    /// set.
    /// </summary>
    private bool continuePanelShown = false;
    /// <summary>
    /// Time.time when the last interstitial closed. 0 means none yet, and DelayedShow treats that
    /// as a first show it skips.
    /// </summary>
    private float lastInterstitialTime = 0;
    /// <summary>
    /// Cycles 0..showContinueButtonRate in hasToShowContinueButton; the call that finds it equal to
    /// the rate returns true and resets it.
    /// </summary>
    private int continuShown = 0;
    private int continueUsed = 0;
    /// <summary>
    /// Same cycle for hasToShowInterstitial. With a rate of 2, every third call reaches the rate.
    /// </summary>
    private int interstitialShown = 0;
    private bool showInterstitiel = false;
    private int showContinueButtonRate = 2;
    private int showInterstitalRate = 2;
    private float interstitialTimePeriod = 10;
    /// <summary>
    /// Endless game overs go to the continue-panel path while continueUsed is below this. The full
    /// restartGame resets continueUsed to 0 and beforeContinueGame increments it.
    /// </summary>
    private int maxContinueUserCanUse = 1;

    [SerializeField]
    private FadeByMaterial _rewindPanel;
    private AdInitializer _adsHandler;
    private Purchaser _purchaser;
    private FacebookTracking _fbTracker;
    public SessionTracking sessionTracking;
    /// <summary>
    /// duration, timeSpent and _callback form a one-shot timer. DelayedShow arms it, Update adds
    /// frame time while duration &gt; 0, and once timeSpent exceeds duration the callback runs and
    /// both values return to 0.
    /// </summary>
    private float duration = 0;
    private float timeSpent = 0;
    private Action _callback;
    /// <summary>
    /// Tracks whether the loading overlay is up, so hideAdLoader only hides it if the ad-open
    /// callback has not already done so.
    /// </summary>
    private bool loadingAdShown;
    /// <summary>
    /// Read once in Start; DelayedShow spaces interstitials by time only when this is strictly
    /// between 333 and 667.
    /// </summary>
    private int playerGroup = 0;

    /// <summary>
    /// When the app goes to the background, pauses the current room and hides the colour-blind
    /// indicators; on return it does the reverse.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            cubeController.getCurrentRoom().unPause();
            if (LevelData.colorBlind_on)
            {
                colorBlindIndicPanel.showNow();
            }
        }
        else
        {
            if (LevelData.colorBlind_on)
            {
                colorBlindIndicPanel.hideNow();
            }
            cubeController.getCurrentRoom().pause();
        }
    }

    protected override void Start()
    {
        base.Start();
        playerGroup = PlayerStatistics.GetPlayerGroup();
        // An AdInitializer already in the scene is reused; only when none exists is the _adHandler
        // prefab instantiated. All later components are fetched from that one object, so
        // GetComponent returns null for any it lacks.
        AdInitializer[] adsHandlerObj = FindObjectsOfType<AdInitializer>();
        if (adsHandlerObj.Length > 0)
        {
            _adHandler = adsHandlerObj[0].gameObject;
        }
        else
        {
            _adHandler =
                Instantiate(_adHandler, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        }
        _adsHandler = _adHandler.GetComponent<AdInitializer>();
        _fbTracker = _adHandler.GetComponent<FacebookTracking>();
        _purchaser = _adHandler.GetComponent<Purchaser>();

        _purchaser.setStorePanel(_storePanel.GetComponent<PanelAlpha>());
        _purchaser.setRewardPanel(_rewardPanel);
        continuePanel.GetComponent<ContinuePanel>().setPurchaser(_purchaser);
        gameOverPanel.GetComponent<GameOverPanel>().updateUI();

        lifeHandler.setAdHandler(_adsHandler);
        lifeHandler.gameObject.SetActive(true);

        sessionTracking = _adHandler.GetComponent<SessionTracking>();
        requestAds();
        // Requests ads, then zeroes lastInterstitialTime so the first gated DelayedShow call
        // counts as a first show.
        cancelNextInterstitial();
        // These handlers are registered on the shared handler object, so OnDestroy removes them.
        _adsHandler.RegisterEndAdLoaderCallback(onInterstitialOpen);
        _adsHandler.RegisterAdEndedCallback(onInterstitialClosed);
        loadingBeforeAd.hideNow();
        loadingAdShown = false;

        // Only sets the flag on the first start; nothing else is keyed on it here.
        if (PlayerPrefs.GetInt("firstLevelStarted", 0) == 0)
        {

            PlayerPrefs.SetInt("firstLevelStarted", 1);
        }
    }

    void OnDestroy()
    {
        _adsHandler.UnRegisterEndAdLoaderCallback(onInterstitialOpen);
        _adsHandler.UnRegisterAdEndedCallback(onInterstitialClosed);
    }

    /// <summary>
    /// The close time feeds the interstitialTimePeriod spacing in DelayedShow.
    /// </summary>
    public void onInterstitialClosed(object sender, EventArgs e)
    {
        this.lastInterstitialTime = Time.time;
    }

    public void onInterstitialOpen(object sender, EventArgs e)
    {
        // For players with no ads the overlay was never shown, so nothing is hidden. Otherwise the
        // overlay is hidden and the 3-second fallback is stopped.
        if (!LevelData.hasNoAds())
        {
            loadingBeforeAd.hide(0);
            loadingAdShown = false;
            // Stopping by name works because DelayedShow starts hideAdLoader by the same string.
            StopCoroutine("hideAdLoader");
        }
    }

    public void cancelNextInterstitial()
    {
        this.lastInterstitialTime = 0;
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameOverPanel.SetActive(false);
        this.continuePanel.SetActive(false);
        // The title starts fully transparent and generateRoom fades it in for the first room.
        levelTitle.CrossFadeAlpha(0, 0, true);
    }

    protected override void Update()
    {
        base.Update();
        // reSpawnCharacter clears the room-ready flag, so this respawn fires once per ready signal
        // rather than every frame.
        if (!rootManager.isInMenu() && cubeController.isRoomReady())
        {
            reSpawnCharacter();
        }

        // Both values are 0 when idle, so 0 > 0 is false and nothing fires until DelayedShow sets
        // a positive duration.
        if (timeSpent > duration)
        {
            if (_callback != null)
            {
                _callback();
            }
            timeSpent = 0;
            duration = 0;
        }
        else if (duration > 0)
        {
            timeSpent += Time.deltaTime;
        }
    }

    /// <summary>
    /// Acts only when the remaining time (closingDuration − closingTimer) is below
    /// validationThreshold + 2, then takes the first good door in the order up, down, left, right.
    /// Example: duration 3, timer 1.5 and threshold 0.5 give 1.5 &lt; 2.5, so it moves.
    /// </summary>
    public void autoPlay()
    {
        if (m_currentRoom != null
            && (cubeController.getCurrentRoom().closingDuration -
                        cubeController.getCurrentRoom().closingTimer <
                    cubeController.getCurrentRoom().validationThreshold + 2))
            if (m_currentRoom.isGood(Token.up))
            {
                go(Token.up);
            }
            else if (m_currentRoom.isGood(Token.down))
            {
                go(Token.down);
            }
            else if (m_currentRoom.isGood(Token.left))
            {
                go(Token.left);
            }
            else if (m_currentRoom.isGood(Token.right))
            {
                go(Token.right);
            }
    }

    public void setFirstRoom(bool _b_firstRoom)
    {
        mb_firstRoom = _b_firstRoom;
    }

    public void changeCubeColor(int level)
    {
        // Recolours from the current gameColor to entry 3 of the level palette, then stores that
        // entry so the next change starts from it; swapping the two lines would recolour from the
        // new colour.
        cubeController.changeColor(gameColor, LevelData.getLevelColors(level)[3]);
        this.gameColor = LevelData.getLevelColors(level)[3];
    }

    public void requestAds()
    {
        if (_adsHandler != null)
        {
            _adsHandler.askForInterstitial();
            _adsHandler.askForVideo();
        }
    }


    /// <summary>
    /// Resets the state of one run. The generator is rebuilt only when asked or on first use. A
    /// seed of -1 means a random seed from Random.Range(0, 1000000000), which excludes the upper
    /// bound. The cube colour comes from LevelData.si_selectedWorld, not from the level argument.
    /// </summary>
    public void restartGame(int world, int level, bool rebuild = false)
    {
        continueUsed = 0;
        previousDirection = Token.nothing;
        LevelData.si_finishedLevel_complete = 3; // Inform that the player has clearly not finish the level yet
        if (rebuild || m_roomGenerator == null)
        {
            m_roomGenerator = new GameRoomGenerator(LevelData.lt_levelType);
        }
        changeCubeColor(LevelData.si_selectedWorld);
        if (seed == -1)
        {
            m_roomGenerator.reset(UnityEngine.Random.Range(0, 1000000000), world, level);
        }
        else
        {
            m_roomGenerator.reset(seed, world, level);
        }
        changeBackground();


        isGameOver = false;
        fixedSpeed = false;

        this.initializeLevels();
        currentSpeedChangeStep = 0;
        cubeController.setManager(this);
        // The room text gets the stored word before the room is activated.
        cubeController.setRoomText(Token.nothing, currentWord);
        cubeController.initialActivateCurrentRoom();

        activateCube(false);
        cubeController.instantHideRotCubes();
    }

    private void initializeLevels()
    {
        cubeController.RotationDuration = RotationDuration;
    }

    public override string getManagerType()
    {
        return "level";
    }

    /// <summary>
    /// After 3 seconds, the tutorial appears if the player is not moving or the last direction was
    /// not up.
    /// </summary>
    public IEnumerator showTutorial()
    {
        yield return new WaitForSeconds(3F);
        if ((!isPlayerMoving() || previousDirection != Token.up))
        {
            _tutorial.GetComponent<Animator>().SetTrigger("Appear");
        }
    }

    /// <summary>
    /// First-room path: only the up door is shown, in white, with no timer; the room number is set
    /// to the level's room count; the title fades in over 2 s. Later rooms take the generator's
    /// next description and copy each existing door's colour to the door and to its colour-blind
    /// indicator.
    /// </summary>
    public override void generateRoom()
    {
        this.generatePart.clearParts();
        cubeController.clearRoomText();
        if (mb_firstRoom)
        {
            Room currentRoom = cubeController.getCurrentRoom();
            if (LevelData.colorBlind_on)
            {
                leftIndic.setup(Token.white);
                rightIndic.setup(Token.white);
                topIndic.setup(Token.white);
                bottomIndic.setup(Token.white);
                colorBlindIndicPanel.showNow();
            }
            else
            {
                colorBlindIndicPanel.hideNow();
            }
            hideAllDoorsExcept(currentRoom, Token.up);
            cubeController.remainingTimeSquare.SetActive(false);
            currentRoom.mb_hasTimer = false;

            int numberOfRoom = this.getRoomGenerator().getRoomCountForLevel(this.getRoomGenerator().getCurrentWorld(),
                this.getRoomGenerator().getCurrentLevel());
            currentRoom.setRoomNumber(numberOfRoom);
            if (!LevelData.hasTutorialHidden())
            {
                activateTutorialPanel();
            }
            this.cubeController.setNotice(i18n.t("game.init.notice"));
            currentRoom.mb_hideBigIndic = false;

            this.levelTitle.gameObject.SetActive(true);
            this.levelTitle.text = i18n.t("level." + LevelData.si_selectedWorld);  //translate here
            this.levelTitle.CrossFadeAlpha(1, 2, true);

            // A one-element token array, so checkDirection and gameOver have a non-null
            // description for the first room.
            this.m_currentRoom = new RoomDescription(new Token[1]);
        }
        else
        {
            this.levelTitle.CrossFadeAlpha(0, 0.5f, false);
            m_currentRoom = m_roomGenerator.nextRoomDescription();
            if (m_currentRoom == null)
            {
                // A null description leaves m_currentRoom null and the room untouched.
                return;
            }
            Room currentRoom = cubeController.getCurrentRoom();
            Door door = currentRoom.getDoor(Token.left);
            if (door != null)
            {
                Token color = m_currentRoom.getColorOf(Token.left);
                door.setColor(color);
                leftIndic.setup(color);
            }
            door = currentRoom.getDoor(Token.up);
            if (door != null)
            {
                Token color = m_currentRoom.getColorOf(Token.up);
                door.setColor(color);
                topIndic.setup(color);
            }
            door = currentRoom.getDoor(Token.right);
            if (door != null)
            {
                Token color = m_currentRoom.getColorOf(Token.right);
                door.setColor(color);
                rightIndic.setup(color);
            }
            door = currentRoom.getDoor(Token.down);
            if (door != null)
            {
                Token color = m_currentRoom.getColorOf(Token.down);
                door.setColor(color);
                bottomIndic.setup(color);
            }

            if (LevelData.colorBlind_on)
            {
                colorBlindIndicPanel.hideNow();
                // Hiding before show(0.1f) restarts the fade for every new room.
                colorBlindIndicPanel.show(0.1f);
            }
            else
            {
                colorBlindIndicPanel.hideNow();
            }
            currentWord = m_currentRoom.getSentence();
            if (m_currentRoom.isALie())
            {
                // Lie rooms use the third CrossFadeAlpha on the room canvas, so the canvas needs
                // at least three such components.
                cubeController.getCurrentRoom().canvas.GetComponents<CrossFadeAlpha>()[2].show(0.3f);
                cubeController.getCurrentRoom().setIsALie(currentWord);
            }
            else
            {
                cubeController.getCurrentRoom().canvas.GetComponents<CrossFadeAlpha>()[2].instantHide(true);
            }
            cubeController.setNextWord(currentWord);
            float roomTime = m_roomGenerator.getTimeFromRoom(m_currentRoom.getRoomTime());
            if (LevelData.lt_levelType == LevelType.endless)
            {
                // currentSpeedChangeStep is a float, so the division is not integer division.
                // Example: roomTime 4 at step 2 gives 4 × 0.8 = 3.2 s. handleLevelSpeedChange
                // stops raising the step once closingDuration reaches 0.7 or less.
                cubeController.getCurrentRoom().closingDuration = roomTime * (1 - currentSpeedChangeStep / 10);
            }
            else
            {
                cubeController.getCurrentRoom().closingDuration = roomTime;
            }
            cubeController.hideRotCubes();
            cubeController.getCurrentRoom().mb_hasTimer = true;
            cubeController.setNotice(string.Empty);
            transitionPassed = false;
        }
    }

    /// <summary>
    /// Treats Token values 0 through 3 as the door directions. Each existing door is hidden except
    /// the chosen one, which is shown and set to white.
    /// </summary>
    public void hideAllDoorsExcept(Room _currentRoom, Token _token)
    {
        for (int i = 0; i < 4; i++)
        {
            if (_currentRoom.getDoor((Token)i) != null)
            {
                if (i != (int)_token)
                    _currentRoom.getDoor((Token)i).hide();
                else
                {
                    _currentRoom.getDoor((Token)i).show();
                    _currentRoom.getDoor((Token)i).setColor(Token.white);
                }
            }
        }
    }

    public override void gameOver()
    {
        // The best score is read before any new score is added, so the comparison below is against
        // the previous best.
        int roomCounter = m_roomGenerator.getRoomCountBeforeEnd();
        int score = LevelData.getBestScoreNumber();
        this.cubeController.setNotice(string.Empty);
        isGameOver = true;
        cubeController.getCurrentRoom().isTimerConsuming = false;

        cubeController.hideRotCubes();
        // Reveals the solutions and puts a rotation cube over each active door that the
        // description marks good.
        if (m_currentRoom != null)
        {
            cubeController.getCurrentRoom().showSolutions(m_currentRoom);
            List<Door> activeDoors = cubeController.getCurrentRoom().getActiveDoors();
            for (int i = 0; i < activeDoors.Count; i++)
            {
                if (m_currentRoom.isGood(activeDoors[i].getDirection()))
                {
                    cubeController.showRotCube(activeDoors[i].getDirection());
                }
            }
        }
        else
        {
            roomCounter = m_roomGenerator.getRoomCountForTheEndOfTheGame();
        }
        //generate runner part in function of last token (not transparent for each face).
        Vector3 _characterPos = this.character.transform.position;
        Vector3 _characterDirection = this.character.getOrientationVector(Token.transparent);
        generatePart.generateRunnerPart(_characterPos, _characterDirection);

        character.gameOver();
        levelTitle.CrossFadeAlpha(0, 0.5f, false);
        gameOverHighscore.gameObject.SetActive(false);

        // Story counts drop by one when they exceed the level's room count. Endless counts drop by
        // two, clamped at 0. Example: 15 gives 13, and against a best of 12 the score is saved,
        // sent and tinted gold.
        if (LevelData.lt_levelType == LevelType.story
            && roomCounter > m_roomGenerator.getRoomCountForLevel(m_roomGenerator.getCurrentWorld(), m_roomGenerator.getCurrentLevel()))
        {
            roomCounter--;
        }
        else if (LevelData.lt_levelType == LevelType.endless)
        {
            roomCounter -= 2;
            roomCounter = roomCounter >= 0 ? roomCounter : 0;
            if (roomCounter > score)
            {
                gameOverHighscore.gameObject.SetActive(true);
                gameOverPanelNumber.GetComponentsInChildren<Text>(true)[0].color = new Color(1f, 0.76876265f, 0.16176468f, 1f);
                LevelData.addScore(roomCounter);
                SocialGameHandler.sendScore(roomCounter);
                if (_adHandler != null)
                {
                    // The next-menu prompt needs a score above the engagement minimum and a
                    // previous best above 0.
                    if (roomCounter > _adHandler.GetComponent<SessionTracking>().playerEngagement.minimumEndlessScoreSatisfaction && score > 0)
                    {
                        _adHandler.GetComponent<SessionTracking>().showInNextMenu();
                    }
                    _fbTracker.LogHighScore(LevelData.lt_levelType, m_roomGenerator.getCurrentWorld(), m_roomGenerator.getCurrentLevel(), roomCounter);
                }
            }
            else
            {
                gameOverPanelNumber.GetComponentsInChildren<Text>(true)[0].color = Color.white;
            }
        }
        //send internal data on room count, level and world count
        PlayerStatistics.addGameOver(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel);

        string dieAchievement = "YOUR_ACHIEVEMENT_ID"; // Serieux Dommage
        // Incremented on every game over, in either level type.
        SocialGameHandler.incrementAchievement(dieAchievement, 1.0f, 1000.0f);
        this.activateGameOver(roomCounter);
        // Story reports the generator's current room and endless reports the adjusted counter. The
        // value is stored in LevelData only when the handler exists, but it always goes to
        // handleGameOverActions.
        int roomForFacebook = m_roomGenerator.getCurrentRoom();
        if (LevelData.lt_levelType == LevelType.endless)
        {
            roomForFacebook = roomCounter;
        }

        if (_adHandler != null)
        {
            LevelData.si_currentRoom = roomForFacebook;
            _fbTracker.userHasDied(m_roomGenerator.getCurrentWorld(),
                m_roomGenerator.getCurrentLevel(), roomForFacebook, LevelData.lt_levelType);
        }
        if (!LevelData.hasDiedAtLeastOnce())
        {
            LevelData.hasDied();
        }

        // The continue panel gets the lives and the room count before handleGameOverActions may
        // open it.
        this.continuePanel.GetComponent<ContinuePanel>().setRemainingLifes(this.lifeHandler.getLives());
        this.continuePanel.GetComponent<ContinuePanel>().activateButtons(this.lifeHandler.getLives());
        this.continuePanel.GetComponent<ContinuePanel>().setRemainingSteps(roomCounter);
        handleGameOverActions(roomForFacebook);
    }

    private void handleGameOverActions(int _currentRoom)
    {
        // Only endless and story are handled; any other level type gets no continue or ad step.
        switch (LevelData.lt_levelType)
        {
            case LevelType.endless:
                handleEndlessGameOver(_currentRoom);
                break;
            case LevelType.story:
                handleStoryGameOver(_currentRoom);
                break;
        }
    }

    private void handleEndlessGameOver(int _currentRoom)
    {
        // While continues remain, endless uses the story path, which always allows the panel in
        // endless. After that, an interstitial follows on every third eligible game over, 0.75 s
        // later.
        if (continueUsed < maxContinueUserCanUse)
        {
            handleStoryGameOver(_currentRoom);
        }
        else if (hasToShowInterstitial(_currentRoom))
        {
            DelayedShow(0.75f, AdType.interstitial);
            showInterstitiel = false;
        }
    }

    private void handleStoryGameOver(int _currentRoom)
    {
        // The panel opens only for a positive room and, in story, outside world 0; story runs in
        // the first world never get it.
        bool storyNotFirstWorld = LevelData.si_selectedWorld > 0
            && LevelData.lt_levelType == LevelType.story;
        bool isEndless = LevelData.lt_levelType == LevelType.endless;
        bool showContinuePanel = isEndless ? true : storyNotFirstWorld;
        if (_currentRoom > 0)
        {
            if (showContinuePanel)
            {
                continuePanelShown = true;
                StartCoroutine(launchContinuePanel());
            }
        }
    }


    /// <summary>
    /// Fallback: hides the overlay after 3 s if no ad-open callback did so first.
    /// </summary>
    public IEnumerator hideAdLoader()
    {
        yield return new WaitForSeconds(3f);
        if (loadingAdShown)
        {
            loadingBeforeAd.hide(0);
            loadingAdShown = false;
        }
    }

    public void DelayedShow(float _delay, AdType _adType)
    {
        // Gated group only: the first call after cancelNextInterstitial just stamps the time and
        // shows nothing, and later calls within interstitialTimePeriod are dropped. Example:
        // closed at t=100 and called at 105, the 5 s gap is below 10, so it is skipped; at 112 it
        // proceeds.
        if (playerGroup > 333 && playerGroup < 667)
        {
            bool lastReached = ((Time.time - lastInterstitialTime) < interstitialTimePeriod);
            bool firstShow = (lastInterstitialTime == 0);
            if (firstShow)
            {
                lastInterstitialTime = Time.time;
                return;
            }
            else if (lastReached)
            {
                return;
            }
        }
        if (!LevelData.hasNoAds())
        {
            loadingBeforeAd.show();
            loadingAdShown = true;
            StartCoroutine("hideAdLoader");
        }
        // Arms the Update timer; after _delay the callback tries the ad and hides the overlay if
        // nothing showed.
        duration = _delay;
        timeSpent = 0f;
        this._callback = (() =>
        {
            bool hasShow = _adsHandler.Show(_adType);
            if (!hasShow && !LevelData.hasNoAds())
            {
                loadingBeforeAd.hide(0);
                loadingAdShown = false;
                StopCoroutine("hideAdLoader");
            }
            if (hasShow && _adType == AdType.interstitial)
            {
                _fbTracker.LogInterstitial(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel, LevelData.si_currentRoom, "Game Over");
            }
        });



    }

    /// <summary>
    /// With no video loaded it requests one and returns false. Otherwise the counter gives false,
    /// false, true across calls at rate 2. It still returns false on a story first game over at
    /// world 0, level 0, or before any death, though the counter advances in those cases too.
    /// </summary>
    private bool hasToShowContinueButton(int _currentRoom)
    {
        if (!_adsHandler.isVideoLoaded())
        {
            _adsHandler.askForVideo();
            Debug.Log("Video not loaded");
            return false;
        }

        bool firstGameOver = LevelData.si_selectedLevel == 0 && LevelData.si_selectedWorld == 0
            && LevelType.story == LevelData.lt_levelType;
        bool diedInAtLestOneLevel = LevelData.hasDiedAtLeastOnce();
        bool rateReached = continuShown == showContinueButtonRate;
        continuShown = !rateReached ? ++continuShown : 0;

        return (firstGameOver || !diedInAtLestOneLevel) ? false : rateReached;
    }

    private bool hasToShowInterstitial(int _currentRoom)
    {
        // A negative room returns false, but the counter still advances.
        bool currentRoomIsNegative = _currentRoom < 0;
        bool rateReached = interstitialShown == showInterstitalRate;

        interstitialShown = !rateReached ? ++interstitialShown : 0;

        return currentRoomIsNegative ? false : rateReached;
    }

    public IEnumerator launchContinuePanel()
    {
        // Set before the wait so restartGame() is blocked during the 0.5 s; afterwards it holds
        // activateContinuePanel's result.
        continuePanelShown = true;
        yield return new WaitForSeconds(0.5f);
        continuePanelShown = activateContinuePanel();
    }

    public void preventContinuePanel()
    {
        StopCoroutine("waitForContinueVideo");
    }

    public override void handleLevelChange()
    {
        // Story: when the generator is about to change level within the selected world, input is
        // frozen, the finished level is recorded, the previous room is switched off and the
        // transition is shown.
        if (LevelData.lt_levelType == LevelType.story && m_roomGenerator.willChangeLevel()
             && LevelData.si_selectedWorld == m_roomGenerator.getCurrentWorld())
        {

            cubeController.waitForTransition = true;
            LevelData.si_finishedLevel = m_roomGenerator.getCurrentLevel();
            cubeController.getPreviousRoom().ActivateMe(false);
            activateLevelTransition();
            rootManager.swipeAllowed = false;
            if (LevelData.levelsDone() >= sessionTracking.playerEngagement.minimumLevelToVictorySatisfaction)
            {
                sessionTracking.showInNextMenu();
            }
        }
        else if (LevelData.lt_levelType == LevelType.endless && !transitionPassed)
        {
            handleLevelSpeedChange();
            if (m_roomGenerator.willChangeLevel())
            {
                changeBackground(m_roomGenerator.getCurrentLevel() + 1);
                changeCubeColor(m_roomGenerator.getCurrentLevel() + 1);
            }
        }
        // Cleared in every case, so the next generateRoom takes the generated-room path.
        mb_firstRoom = false;
    }

    public override void handleLevelSpeedChange()
    {
        transitionPassed = true;
        int roomCounter = m_roomGenerator.getRoomCountBeforeEnd();
        // Example: the generator reports 33, so 32 % 32 == 0 and 32 > 1, and the speed rises with
        // input frozen about 1 s. A report of 1 gives 0, which passes the modulo but fails > 1.
        roomCounter--;
        //correct room counter (bug #623-> prevent room counter to be negative) 
        roomCounter = roomCounter >= 0 ? roomCounter : 0;

        if ((roomCounter % speedChangeStep == 0) && (roomCounter > 1) && !fixedSpeed)
        {
            currentSpeedChangeStep++;
            cubeController.waitForTransition = true;
            cubeController.getPreviousRoom().ActivateMe(false);
            rootManager.swipeAllowed = false;
            activateSpeedUp();
            // Started by name, so it can be stopped by the same string.
            StartCoroutine("handleLevelSpeedFinished");
        }

        if (cubeController.getCurrentRoom().closingDuration <= minSpeedThreshold)
        {
            fixedSpeed = true;
        }
    }

    public IEnumerator handleLevelSpeedFinished()
    {
        // Hides the speed-up first, then after a second 0.5 s gives input back and ends the
        // transition wait.
        yield return new WaitForSeconds(0.5f);
        deactivateSpeedUp();
        yield return new WaitForSeconds(0.5f);
        rootManager.swipeAllowed = true;
        cubeController.waitForTransition = false;

    }

    /// <summary>
    /// Waits delay, hides the level transition, and after 0.5 s more opens level selection.
    /// </summary>
    public IEnumerator transitionFinished(float delay = 2)
    {
        yield return new WaitForSeconds(delay);
        deactivateLevelTransition();
        yield return new WaitForSeconds(0.5f);
        rootManager.levelSelectionScene();
    }

    /// <summary>
    /// Runs just before the runner parts clear; waitBeforeContinue gets the rewind animation
    /// length.
    /// </summary>
    public IEnumerator rewindCharacter(float _delay = 2f)
    {
        yield return new WaitForSeconds(_delay);
        character.gameObject.SetActive(true);
        character.rewindMove();
        StartCoroutine(waitBeforeContinue(character.animationLength));
    }

    public IEnumerator clearRunnerPart(float _delay = 2f)
    {
        yield return new WaitForSeconds(_delay);
        generatePart.deactivateParts();
    }

    public void restartGame()
    {
        if (!continuePanelShown)
        {
            // Zeroing both disarms any pending DelayedShow callback, because Update then neither
            // counts nor fires.
            duration = 0f;
            timeSpent = 0f;
            deactivateGameOver();
            cubeController.hideRotCubes();
            cubeController.getCurrentRoom().ActivateMe(false);
            // showInterstitiel becomes true only when the video continue button was shown and its
            // video was not seen.
            if (lifeHandler.videoButtonShown)
            {
                if (lifeHandler.getVideoSeen())
                {
                    showInterstitiel = false;
                }
                else
                    showInterstitiel = true;
            }
            lifeHandler.hideContinueButton(0);
            StartCoroutine(endRestart(0.5f));
            PlayerStatistics.addRetry(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel);
        }
    }

    /// <summary>
    /// After the delay the parts are cleared and the level restarts with the same generator; the
    /// seed branch in restartGame still picks a new random seed when seed is -1.
    /// </summary>
    public IEnumerator endRestart(float _delay = 0.5f)
    {
        yield return new WaitForSeconds(_delay);
        generatePart.deactivateParts();
        restartGame(LevelData.si_selectedWorld, LevelData.si_selectedLevel, false);
        character.resetPosition();
        reSpawnCharacter();
    }

    public void beforeContinueGame()
    {
        // Passing 1 logs the panel as accepted and skips the interstitial. One life is then
        // removed from LevelData and the life display, and the continue is counted.
        deactivateContinuePanel(1);
        deactivateGameOver();
        int livesUsed = 1;
        int oldLives = LevelData.getLives();
        int newLives = oldLives - livesUsed;
        LevelData.setLives(newLives);
        lifeHandler.removeLifeNow(livesUsed);
        this.continueUsed++;
        StartCoroutine(continueGame(true));
    }

    /// <summary>
    /// Only a forced call does anything. Pitch -1 plays the audio backwards during the rewind.
    /// rewindParts returns the longest delay; the parts clear at that time and the character
    /// rewinds 0.05 s earlier.
    /// </summary>
    public IEnumerator continueGame(bool forced = false)
    {
        if (forced)
        {
            lifeHandler.hideContinueButton();
            LevelData.si_finishedLevel_complete = 2; //Has played at least one retry
            yield return new WaitForSeconds(0.3f);
            _rewindPanel.fadeIn();
            _adHandler.GetComponent<AudioSource>().pitch = -1;
            float maxDelay = generatePart.rewindParts();
            this.StartCoroutine(clearRunnerPart(maxDelay));
            this.StartCoroutine(rewindCharacter(maxDelay - 0.05f));
        }
    }

    public void deactivateContinuePanel(int _accepted = 0)
    {
        // With a handler, an acceptance records a continue and anything else schedules an
        // interstitial 0.5 s later. Without a handler neither happens, but the panel still closes.
        if (_adHandler != null)
        {
            _fbTracker.LogContinue(_accepted, LevelData.lt_levelType, LevelData.si_selectedWorld,
                LevelData.si_selectedLevel, LevelData.si_currentRoom, "Game Over");
            if (_accepted == 1)
            {
                PlayerStatistics.addContinue(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel);
            }
            else
            {
                showInterstitiel = true;
                DelayedShow(0.5f, AdType.interstitial);
            }
        }
        base.deactivateContinuePanel();
        this.continuePanelShown = false;
    }

    /// <summary>
    /// The fade-out runs over the first half of the delay and the state reset over the second. The
    /// direction before the failed move is restored. When the description has a transparent token,
    /// the generator goes back with rewindToTheClosestThenRuleRoom before the room is reactivated.
    /// </summary>
    public IEnumerator waitBeforeContinue(float _delay = 0.5f)
    {
        yield return new WaitForSeconds(_delay / 2f);
        _rewindPanel.fadeOut();
        yield return new WaitForSeconds(_delay / 2f);
        _adHandler.GetComponent<AudioSource>().pitch = 1;
        previousDirection = previousPreviousDirection;
        isGameOver = false;
        fixedSpeed = false;
        generatePart.deactivateParts();
        activateCube(false);
        cubeController.instantHideRotCubes();
        cubeController.getCurrentRoom().mb_hasTimer = true;
        cubeController.getCurrentRoom().reset();
        cubeController.getCurrentRoom().ActivateMe(true);
        if (m_currentRoom.hasTransparentToken())
        {
            m_roomGenerator.rewindToTheClosestThenRuleRoom();
            cubeController.activateCurrentRoom();
        }
        character.resetPosition();
        this.reSpawnCharacter();
    }

    public override void deactivateTutorialPanel()
    {
        base.deactivateTutorialPanel();
        // Schedules the delayed tutorial only once; clearTutoCoroutine nulls the field so it can
        // be scheduled again.
        if (_tutoCoroutine == null)
        {
            _tutoCoroutine = showTutorial();
            StartCoroutine(_tutoCoroutine);
        }
    }

    public void deactivateTutorialAndSkipForever()
    {
        deactivateTutorialPanel();
        LevelData.setHideTutorial(true);
    }

    public void publicRespawnCharacter()
    {
        this.reSpawnCharacter();
    }

    protected override void reSpawnCharacter()
    {
        base.reSpawnCharacter();
        playerMoving = false;
        // Clearing room-ready stops Update from respawning again on the next frame.
        cubeController.setRoomReady(false);
    }

    public override void go(Token direction)
    {
        // Input is ignored while the character re-enters or rewinds, and any accepted input hides
        // the continue button.
        if (character.reenterOrrewinding())
        {
            return;
        }
        if (lifeHandler.videoButtonShown)
        {
            lifeHandler.hideContinueButton();
        }
        if (!isGameOver && !cubeController.isCubeRotating())
        {
            // A reversing move while the character is running and before teleport is handed to the
            // character only; base.go is skipped. A new move is taken only when the character is
            // not running, and other input while running is ignored.
            bool hasProgressed = direction == TokenHandle.inverse(character.getDirection());
            if (hasProgressed && character.isBeforeTeleport() != false && character.isRunning() != false)
            {
                character.go(direction);
                // direction is overwritten first, so previousDirection is stored as Token.nothing.
                direction = Token.nothing;
                previousDirection = direction;
                cubeController.getCurrentRoom().stillGotTimeMan = false;
                playerMoving = true;
            }
            else if (!character.isRunning())
            {
                character.go(direction);
                cubeController.getCurrentRoom().computeNoReturnPoint();
                base.go(direction);
                playerMoving = true;
            }
        }
    }

    public void clearTutoCoroutine()
    {
        if (_tutoCoroutine != null)
        {
            StopCoroutine(_tutoCoroutine);
            _tutoCoroutine = null;
            AnimatorStateInfo asi = _tutorial.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            // Disappear is triggered only if the tutorial is in its MoveUp or Appear state.
            if (asi.IsName("MoveUp") || asi.IsName("Appear"))
            {
                _tutorial.GetComponent<Animator>().SetTrigger("Disappear");
            }
        }
    }

    public bool isPlayerMoving()
    {
        return this.playerMoving;
    }

    public override bool checkDirection(Token _direction)
    {
        if (m_currentRoom == null)
        {
            return false;
        }
        // An impossible room accepts Token.nothing as the correct answer; otherwise the
        // description decides.
        bool impossible = m_currentRoom.isImpossible();
        if (impossible && _direction == Token.nothing)
        {
            return true;
        }
        return m_currentRoom.isGood(_direction);
    }

    public override GameRoomGenerator getRoomGenerator()
    {
        return m_roomGenerator;
    }

    public void showShopPanel()
    {
        this._storePanel.load();
        // When connected and purchasing is not yet initialized, the panel is set up after
        // initialization; in every other case it is set up at once with the connection flag.
        _adHandler.GetComponent<InternetChecker>().chekInternetStatus((connected) =>
        {
            if (connected && !_adHandler.GetComponent<Purchaser>().IsInitialized())
            {
                _adHandler.GetComponent<Purchaser>().InitializePurchasing(() =>
                {
                    this._storePanel.setUp(connected);
                });
            }
            else
            {
                this._storePanel.setUp(connected);
            }
        });
    }

    public void buyNoAds()
    {
        if (_adHandler != null)
        {
            _adHandler.GetComponent<Purchaser>().BuyProductFromDirectHome("noads");
        }
    }

    public void buttonClicked(GameObject _button)
    {
        if ( _fbTracker != null)
        {
            _fbTracker.userHasClickButton(_button.name);
            if (_button.name == "InGameRemoveAdButton")
            {
                _fbTracker.LogPurchaseButtonClicked("InGame Store", "noads");
            }
            else if (_button.name == "InGameUnlockAllButton")
            {
                _fbTracker.LogPurchaseButtonClicked("InGame Store", "full_unlock_noads");
            }
            else if (_button.name == "ContinueButtonWithVideo")
            {
                // The continue button label depends on isGameOver, and the button cancels the next
                // interstitial by resetting lastInterstitialTime.
                string _inGameSecondChance = (isGameOver) ? "Game Over" : "First room";
                this.cancelNextInterstitial();
                _fbTracker.LogContinueButtonClicked(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel, LevelData.si_currentRoom, _inGameSecondChance);
            }
        }
        // Checked even when _fbTracker is null.
        if (_button.name == "InGameShareButton")
        {
            sessionTracking.showNextDay();
        }
    }
}
