/*
 * Drives the world-selection menu. Awake picks the language and audio state and binds a shared ad
 * and purchase object. Start creates one WorldMenu per world listed by LevelData and places the
 * camera on the home screen or on the world the player came back from; if a level was just
 * finished, it plays validation and unlock effects through staggered coroutines. Swipes and
 * buttons set start and end position, angle and colour, which Update blends over
 * animationDuration; it then disables itself, or loads scene 2 when goToCube asked for a level
 * start. swipeAllowed blocks input while any slide or unlock sequence runs, and firstScreen marks
 * that the home panel is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class WorldManager : RootManager
{
	public Camera backgroundCamera;
	public Text worldTitle;
	/// <summary>
	/// _adHandler starts as a prefab reference and is replaced in Awake by a scene instance
	/// carrying Purchaser, AdInitializer and SessionTracking.
	/// </summary>
	public GameObject _worldMenuItem,
						_homePanel,
						_iconOn,
						_iconOff,
						_fogController,
						_indicatorController,
						_adHandler,
						_EndlessScore;

	public DailyGiftHandler _dailyGiftHandler;
	public Text _goldScore,_silverScore;
	public PanelAlpha g_storePanel;
	public RewardPanel g_rewardPanel;
	public GameObject g_ratingPanel;
	public GameObject g_backButton;
	public LifeHandler _lifeHandler;
	/// <summary>
	/// One LevelDef list per world; index i lines up with mgo_worldGameObject[i].
	/// </summary>
	private List<List<LevelDef>> m_worldsDef;
	private List<GameObject> mgo_worldGameObject;

	private Vector3 startingPosition;
	private Vector3 endingPosition;
	/// <summary>
	/// World i's camera sits at x = worldSelectionPosition + i * betweenWorldDistance, so world 2
	/// is at 20 + 2 * 10 = 40, while home is at x = 0.
	/// </summary>
	private float betweenWorldDistance = 10f,
					worldSelectionPosition = 20f,
					animationDuration = .3f,
					animationTimer = 1f;
	private float startingAngle,
					endingAngle,
					cameraPositionZ = 19f;

	private Color startColor,
					endColor;
	private int currentWorld = -1;
	/// <summary>
	/// firstScreen is true while the home panel is shown. startLevel makes Update load the level
	/// scene once the camera arrives.
	/// </summary>
	private bool movingCamera,
					firstScreen = true,
					startLevel,
					audioOn = true;

	/// <summary>
	/// Order used by toggleLang to cycle languages.
	/// </summary>
	private List<string> langs = new List<string> {"EN", "FR", "IT", "ES", "BR", "DE", "RU", "JP", "KR", "ZH", "ZHT"};
	// MUSIC
	private AudioSource[] allAudioSources;
	/// <summary>
	/// Volumes saved when muting, paired by index with allAudioSources.
	/// </summary>
	private float[] allAudioSourcesVolume;

	private SessionTracking _sessionTracking;
    /// <summary>
    /// Holds the pending rating-panel routine; null when none is armed.
    /// </summary>
    private IEnumerator _ratePanelCoroutine;

	//============================================================================
	//============================================================================
	// Destruction & OnApplicationPause
    //============================================================================
    //============================================================================
	void OnApplicationPause(bool pauseStatus)
    {
        // On resume from outside home, the view returns to home, and currentWorld is reset so the
        // next entry into world selection starts at world 0.
        if (pauseStatus == false) {
            if (!firstScreen) {
                currentWorld = 0;
                gotoHome();

            }
        }
    }

	//============================================================================
	//============================================================================
	// Initialisation
    //============================================================================
    //============================================================================
	void Awake() {
		Application.targetFrameRate = 60;
		// The "unset" value means no language was chosen yet, so the system language is mapped
		// once; unmapped languages fall back to EN.
		if (LevelData.lang == "unset") {
			switch(Application.systemLanguage) {
				case SystemLanguage.Italian:
					LevelData.lang = "IT";
					break;
				case SystemLanguage.Spanish:
					LevelData.lang = "ES";
					break;
				case SystemLanguage.Portuguese:
					LevelData.lang = "BR";
					break;
				case SystemLanguage.English:
					LevelData.lang = "EN";
					break;
				case SystemLanguage.Chinese:
					LevelData.lang = "ZH";
					break;
				case SystemLanguage.ChineseTraditional:
					LevelData.lang = "ZHT";
					break;
				case SystemLanguage.French:
					LevelData.lang = "FR";
					break;
				case SystemLanguage.Russian:
					LevelData.lang = "RU";
					break;
				case SystemLanguage.German:
					LevelData.lang = "DE";
					break;
				case SystemLanguage.Japanese:
					LevelData.lang = "JP";
					break;
				case SystemLanguage.Korean:
					LevelData.lang = "KR";
					break;
				default:
					LevelData.lang = "EN";
					break;
			}
			LevelData.setLang(LevelData.lang);
		}
		// Applied on every Awake, which is how a language picked by toggleLang takes effect after
		// the scene reloads.
		i18n.setLang(LevelData.lang);
		LevelData.colorBlind_on = PlayerPrefs.GetInt("colorblind", 0) == 1;
		// Captured once here; toggleAudio searches again and resizes the volume array if the count
		// changed.
		allAudioSources = FindObjectsOfType<AudioSource>();
		allAudioSourcesVolume = new float[allAudioSources.Length];
		audioOn = LevelData.audio_on;
		_iconOn.SetActive(audioOn);
		_iconOff.SetActive(!audioOn);

		// An AdInitializer already in the scene is reused; otherwise the prefab is instantiated,
		// so there is one handler per scene.
		var adHandlers = FindObjectsOfType<AdInitializer>();
		if (adHandlers.Length > 0) {
			_adHandler = adHandlers[0].gameObject;
		} else {
			_adHandler = Instantiate(_adHandler, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;
		}
		// for android purchase
		_adHandler.GetComponent<Purchaser>().setRewardPanel(g_rewardPanel);
		_adHandler.GetComponent<Purchaser>().setStorePanel(g_storePanel);
		// Stat session
		_lifeHandler.setAdHandler(_adHandler.GetComponent<AdInitializer>());
		_sessionTracking = _adHandler.GetComponent<SessionTracking>();
		// Hook up + Initialize
		SocialGameHandler.activate ();
		// The default of -1 means nothing was stored, so connection is attempted unless the
		// preference holds exactly 0.
		if (PlayerPrefs.GetInt ("SocialPlateformConnected", -1) != 0) {
			SocialGameHandler.initializeSocialConnection (null);
		}
	}

	/// <summary>
	/// IndexOf gives -1 for an unknown code, so the increment lands on EN; ZHT wraps to EN. The
	/// scene is then reloaded so Awake applies the new language.
	/// </summary>
	public void toggleLang() {
		int langId = langs.IndexOf(LevelData.lang);
		langId ++;
		langId = langId < langs.Count ? langId : 0;
		LevelData.lang = langs[langId];
		SceneManager.LoadScene(1);
	}

	/// <summary>
	/// The store loads first. An internet check then decides how it is set up: if online but
	/// purchasing is not initialised, it initialises and then sets up as online; otherwise it sets
	/// up with the connection flag as is.
	/// </summary>
	public void showShopPanel() {
		g_storePanel.GetComponent<StorePanel>().load();
		_adHandler.GetComponent<AdInitializer>().askForVideo();
		_adHandler.GetComponent<InternetChecker>().chekInternetStatus(delegate(bool connected)
		{
			if (connected && !_adHandler.GetComponent<Purchaser>().IsInitialized())
			{
				_adHandler.GetComponent<Purchaser>().InitializePurchasing(delegate{
					g_storePanel.GetComponent<StorePanel>().setUp(true);
				});
			} else {
				g_storePanel.GetComponent<StorePanel>().setUp(connected);
			}
		});
	}

	/// <summary>
	/// Stops a pending rating panel so it cannot pop up over the leaderboard.
	/// </summary>
	public void showLeaderboardUI(){
		preventRatingPanel();
		SocialGameHandler.ShowLeaderboardUI ();
	}

	public void showAchievementUI(){
		SocialGameHandler.ShowAchievementUI ();
	}


	/// <summary>
	/// Builds one room count per level of the world, for example defs with 3 and 5 rooms give [3,
	/// 5]. Passes these with the world's unlock states and the number of levels needed by that
	/// world.
	/// </summary>
	public void worldMenuSetup(GameObject _worldObject, int _worldIndex){
		int[] _levels = new int[m_worldsDef[_worldIndex].Count];
		for (int i = 0; i< m_worldsDef[_worldIndex].Count; i ++) {
			_levels [i] = m_worldsDef [_worldIndex] [i].roomCount;

		}
		_worldObject.GetComponent<WorldMenu>().setUp(_worldIndex, LevelData.getUnlockedWorld()[_worldIndex], _levels, LevelData.getUnlockedLevelNeededByWorld(_worldIndex));
	}

	//============================================================================================
	// initialisation du menu au démarrage
    //============================================================================================
	void Start()
	{
		//etablissement de la liste des mondes et niveaux
		mgo_worldGameObject = new List<GameObject> ();
		// Worlds are laid out left to right in list order, and each menu is configured before
		// being stored.
		m_worldsDef = LevelData.getLevelsDef();
		// creation des gameObjects correspondant aux mondes
        for (int i = 0 ; i < m_worldsDef.Count ; i++)
        {
            //acces et config a chacun des mondes
            GameObject worldObject = (GameObject)Instantiate (_worldMenuItem,
                                                new Vector3 (worldSelectionPosition + i * betweenWorldDistance, 0f, 10f),
                                                Quaternion.Euler (0, 0, 0));
			worldMenuSetup (worldObject, i);
			mgo_worldGameObject.Add (worldObject);
        }
       // initialisation des variables de synchronisation avec les autre scenes
		currentWorld = LevelData.si_selectedWorld;
		if (LevelData.lt_levelType == LevelType.endless)
		{
			currentWorld = -1;
            initializeRatePanelCoroutine();
		}
		// Returning to a world snaps straight to its view with zero-duration fades and no slide.
		// Otherwise home is shown with swipes off until world selection is entered.
		if (currentWorld > -1) {
			swipeAllowed = true;
			firstScreen = false;
			startingPosition = endingPosition = new Vector3 (worldSelectionPosition + betweenWorldDistance * currentWorld,
															0f,
															-cameraPositionZ);
			_homePanel.GetComponent<PanelAlpha>().hideNow();
			g_backButton.GetComponent<CrossFadeAlpha>().show();
			worldTitle.CrossFadeAlpha(1f,0f,true);
			worldTitle.text = i18n.t("level." + currentWorld);
			_indicatorController.GetComponent<Indicator>().showAll(currentWorld);
		} else {
			// Set to 0 so the colour lookup below and later navigation use world 0.
			currentWorld = 0;
			startingPosition = endingPosition = new Vector3 (0f,
															0f,
															-cameraPositionZ);
			_homePanel.GetComponent<PanelAlpha>().show();
			g_backButton.GetComponent<CrossFadeAlpha>().fadeHide(false);
			worldTitle.CrossFadeAlpha(0f,0f,true);
			swipeAllowed = false;
		}

		updatePanelScore();
		startingAngle = endingAngle = 0f;
		startColor = endColor = LevelData.getLevelColors(currentWorld)[0];
		mainCamera.transform.position = endingPosition;
		backgroundCamera.backgroundColor = endColor;

		//handle finished level
		if (LevelData.si_finishedLevel > -1) {
			handleLevelFinished(LevelData.si_finishedLevel, LevelData.si_selectedWorld, LevelData.si_finishedLevel_complete);
		} else {
			// reset daily gift if never initialized
			_sessionTracking.updateShowToday();
		}
		// reset to a new timestamp
		_dailyGiftHandler.initializeRewardTimeStamp();
		// ask for a video to display a free one if one was available
		_adHandler.GetComponent<AdInitializer>().askForVideo();
	}

	/// <summary>
	/// Silver is shown as a truncated percentage of all levels: 7 of 30 gives 0.2333, which is
	/// shown as 23%.
	/// </summary>
	public void updatePanelScore() {
		_EndlessScore.GetComponent<Text>().text = LevelData.getBestScore() + " PTS";
        _goldScore.text = LevelData.levelsGold().ToString();
        var silver = (float)LevelData.levelsSilver() / (float)LevelData.allLevelsCount();
        _silverScore.text = ((int)(silver*100)).ToString()+"%";
	}

	void Update()
	{
		// animation de déplacement entre les mondes
		if (movingCamera)
		{
			// When the timer passes the duration, the exact end values are set and swipes come
			// back. The component switches itself off unless a level start is pending; displace,
			// goToCube and the goto methods switch it back on.
			if (animationTimer >= animationDuration)
			{
				mainCamera.transform.position = endingPosition;
				backgroundCamera.backgroundColor = endColor;
				swipeAllowed = true;
				movingCamera = false;
				if (!startLevel) {
					this.enabled = false;
				}
			} else {
				animationTimer += Time.deltaTime;
				// SmoothStep eases the blend. The tilt uses the square of the eased value, so it
				// lags the position: halfway through, position is at 0.5 but the angle only at
				// 0.25.
				float _smooth = Mathf.SmoothStep(0f, 1f, animationTimer / animationDuration);
				mainCamera.transform.position = Vector3.Lerp(startingPosition, endingPosition, _smooth);
				mainCamera.transform.rotation = Quaternion.Euler(Mathf.Lerp(startingAngle, endingAngle, _smooth * _smooth),
																mainCamera.transform.rotation.y,
																mainCamera.transform.rotation.z);
				backgroundCamera.backgroundColor = Color.Lerp(startColor, endColor, _smooth);
			}
		}
		else if (startLevel)
		{
			startLevel = false;
            this.enabled = false;
			SceneManager.LoadScene(2);
		}
	}

    //============================================================================================
    //============================================================================================
    // gestion des inputs et interractions avec le jeu
    //============================================================================================
    //============================================================================================
	//"custom inputs"
	public override void inputDirection(Token direction)
	{
		// Swipes are ignored while a slide or unlock sequence runs.
		if (isSwipeAllowed())
		{
			displace(direction, 1);
		}
	}

	//inputs qui n'engendrent pas d'interraction directe avec le jeu en lui meme, mais avec le menu
	public void displace(Token direction, int worldCount = 1)
	{
		var oldWorld = currentWorld;
		bool canMove = false;
		switch (direction)
		{
			case Token.left :
				currentWorld += worldCount;
				canMove = true;
				break;
			case Token.right :
				currentWorld -= worldCount;
				canMove = true;
				break;
		}
		if (!canMove) {
			return;
		}
		if (currentWorld >= 0 && !firstScreen && currentWorld < m_worldsDef.Count)
		{
			animationTimer = 0f;
			animationDuration = .3f;
			startingAngle = endingAngle;
			endingAngle = 0f;
			startingPosition = mainCamera.transform.position;
			endingPosition = new Vector3 (worldSelectionPosition + betweenWorldDistance * currentWorld,
											0f,
											-cameraPositionZ);
			startColor = backgroundCamera.backgroundColor;
			endColor = LevelData.getLevelColors (currentWorld )[0];
			_fogController.GetComponent<FogController> ().switchColor (currentWorld);
			_indicatorController.GetComponent<Indicator>().changeWorld(oldWorld, currentWorld);
			movingCamera = true;
			this.enabled = true;
			firstScreen = false;
			swipeAllowed = false;
			worldTitle.text = i18n.t("level." + currentWorld);
		} else if (currentWorld >= 0 && firstScreen) {
			currentWorld = 0;
			worldTitle.text = i18n.t("level." + currentWorld);
			gotoWorldSelection ();
		} else if (currentWorld < 0 && !firstScreen) {
			currentWorld = 0;
			gotoHome ();
		} else {
			currentWorld = oldWorld;
		}
	}

	//Lancement du niveau, animation de la caméra
	public void goToCube(WorldMenu worldMenu, int _world, int _level)
	{
		preventRatingPanel ();
		animationTimer = 0f;
		animationDuration = .8f;
		startingPosition = mainCamera.transform.position;
		startingAngle = endingAngle;
		endingAngle = 45f;
		startColor = backgroundCamera.backgroundColor;
		endColor = LevelData.getLevelColors (currentWorld )[0];
		_fogController.GetComponent<FogController> ().switchColor (currentWorld);
		_indicatorController.GetComponent<Indicator>().hideAll();
		worldTitle.CrossFadeAlpha(0f,0.5f,true);
		g_backButton.GetComponent<CrossFadeAlpha>().fadeHide(false);
		hideAllWorldBut(_world);
		endingPosition = new Vector3 (worldMenu.transform.position.x,
										worldMenu.getCube(_level).transform.position.y+ 12.45f + 0.05f * _level,
										3f);
		movingCamera = true;
		this.enabled = true;
		startLevel = true;
		if (_adHandler != null && _adHandler.GetComponent<FacebookTracking>() != null) {
			_adHandler.GetComponent<FacebookTracking> ().userHasStartedLevel (_world, _level, LevelType.story);
		}
	}

	public void hideAllWorldBut(int _world) {
		for (int i = 0; i < mgo_worldGameObject.Count; i ++) {
			if (i != _world) {
				mgo_worldGameObject [i].GetComponent<WorldMenu> ().hideAll ();
			}
		}
	}

	/// <summary>
	/// Slides from home to currentWorld and swaps the home panel for the back button, indicators
	/// and world title.
	/// </summary>
	public void gotoWorldSelection()
	{
		animationTimer = 0f;
		animationDuration = .3f;
		startingAngle = endingAngle;
		endingAngle = 0f;
		startingPosition = mainCamera.transform.position;
		endingPosition = new Vector3 (worldSelectionPosition + betweenWorldDistance * currentWorld,
											0f,
											-cameraPositionZ);
		startColor = backgroundCamera.backgroundColor;
		endColor = LevelData.getLevelColors (currentWorld )[0];
		_fogController.GetComponent<FogController> ().switchColor (currentWorld);
		movingCamera = true;
		this.enabled = true;
		swipeAllowed = false;
		firstScreen = false;
		_homePanel.GetComponent<PanelAlpha>().hide();
		g_backButton.GetComponent<CrossFadeAlpha>().show();
		_indicatorController.GetComponent<Indicator>().showAll(currentWorld);
		worldTitle.CrossFadeAlpha(1f,animationDuration,true);
		worldTitle.text = i18n.t("level." + currentWorld);
	}
	/// <summary>
	/// Scores are refreshed first so the home panel shows current totals. The camera goes to x = 0
	/// with world 0's colours, while currentWorld itself is left unchanged.
	/// </summary>
	public void gotoHome()
	{
		updatePanelScore();
		animationTimer = 0f;
		animationDuration = .3f;
		startingAngle = endingAngle;
		endingAngle = 0f;
		startingPosition = mainCamera.transform.position;
		endingPosition = new Vector3 (0,
											0f,
											-cameraPositionZ);
		startColor = backgroundCamera.backgroundColor;
		endColor = LevelData.getLevelColors(0 )[0];
		_fogController.GetComponent<FogController> ().switchColor (0);
		movingCamera = true;
		this.enabled = true;
		swipeAllowed = false;
		firstScreen = true;
		_homePanel.GetComponent<PanelAlpha>().show();
		g_backButton.GetComponent<CrossFadeAlpha>().fadeHide(false);
		_indicatorController.GetComponent<Indicator>().hideAll();
		worldTitle.CrossFadeAlpha(0f,0f,true);
	}

	/// <summary>
	/// Muting stores each source's volume and sets it to 0. Unmuting restores the stored value, or
	/// 0.7 when it is 0, which is also the case for entries created by a resize since the last
	/// mute.
	/// </summary>
	public void toggleAudio () {
		allAudioSources = FindObjectsOfType<AudioSource>();
		if (allAudioSourcesVolume.Length != allAudioSources.Length) {
			allAudioSourcesVolume = new float[allAudioSources.Length];
		}
		if (audioOn) {
			audioOn = false;
			for(int i = 0 ; i < allAudioSources.Length ; i++)
			{
				allAudioSourcesVolume[i] = allAudioSources[i].volume;
				allAudioSources[i].volume = 0f;
			}
		} else {
			audioOn = true;
			for (int i = 0; i < allAudioSources.Length; i++) {
				allAudioSources [i].volume = allAudioSourcesVolume [i] > 0f ? allAudioSourcesVolume [i] : 0.7f;
			}
		}
		LevelData.audio_on = audioOn;
		_iconOn.SetActive(audioOn);
		_iconOff.SetActive(!audioOn);
	}

    /// <summary>
    /// Acts as a toggle. A pending routine is stopped and cleared without restarting; otherwise a
    /// new one is created and started only when SessionTracking allows it. A created but unstarted
    /// routine is kept, so the next call clears it.
    /// </summary>
    public void initializeRatePanelCoroutine ()
    {
        if(_ratePanelCoroutine != null)
        {
            StopCoroutine(_ratePanelCoroutine);
            _ratePanelCoroutine = null;
        }
        else
        {
            _ratePanelCoroutine = delayedShowRatingPanel();
            if (_sessionTracking.shouldBeShown ()) {
                StartCoroutine(_ratePanelCoroutine);
            }
        }
    }

    /// <summary>
    /// Waits the delay given by SessionTracking, shows the panel, then records one more appearance.
    /// </summary>
    public IEnumerator delayedShowRatingPanel()
    {
        float delay = _sessionTracking.getRateAppDelay();
        yield return new WaitForSeconds(delay);
        showRatingPanel();
        _sessionTracking.addRatePanelApparition();
    }

    /// <summary>
    /// Needs an object tagged "RatingPane" with a PanelAlpha in the scene besides g_ratingPanel.
    /// </summary>
    public void showRatingPanel()
    {
		if (g_ratingPanel != null) {
			if (_adHandler != null) {
				_adHandler.GetComponent<FacebookTracking> ().LogRatePanel ();
			}
			g_ratingPanel.GetComponent<CrossFadeAlpha> ().show ();
			GameObject.FindGameObjectWithTag ("RatingPane").GetComponent<PanelAlpha> ().show ();
		}
    }

    public void preventRatingPanel()
    {
        if (_ratePanelCoroutine != null) {
            StopCoroutine(_ratePanelCoroutine);
            _ratePanelCoroutine = null;
        }
    }

    /// <summary>
    /// Opens the store page through the market: scheme, records a vote of 5 and disables future
    /// rating panels.
    /// </summary>
    public void rateThisApp()
    {
        string appID = "com.example.app";
        Application.OpenURL("market://details?id=" + appID );
        _sessionTracking.addHasVoted(5);
        _sessionTracking.neverShowPanel();
    }

    public void rateAppValue(int _rate)
    {
        _sessionTracking.addHasVoted(_rate);
        if (_adHandler != null) {
            _adHandler.GetComponent<FacebookTracking> ().LogRatedEvent (_rate);
        }
    }

    /// <summary>
    /// The body starts with blank lines for the user's text, followed by a framed block of app
    /// version, OS, device model, GPU, CPU, player group and stored user rate. Sending a mail also
    /// disables future rating panels.
    /// </summary>
    public void contactUs()
    {
        string mailto = "contact@game-support.example";
        string subject = EscapeURL(i18n.t("contact.mail.subject"));
		string message = "App Version: " + Application.version + "\r\n";
		message += "OS: " + SystemInfo.operatingSystem + "\r\n";
		message += "Model: " + SystemInfo.deviceModel + "\r\n";
		message += "GPU: " + SystemInfo.graphicsDeviceName + ", " + SystemInfo.graphicsMemorySize + "mb\r\n";
		message += "Graphics Version: " + SystemInfo.graphicsDeviceVersion + "\r\n";
		message += "CPU: " + SystemInfo.processorCount + "cores " + SystemInfo.processorType + " at " + SystemInfo.processorFrequency + "MHz\r\n";
		message += "HT" + PlayerStatistics.GetPlayerGroup () + "NyRZ" + _sessionTracking.getUserRate();
		string body = EscapeURL("\r\n\r\n\r\n\r\n====================\r\n" + message + "\r\n====================");
        Application.OpenURL("mailto:" + mailto + "?subject=" + subject + "&body=" + body);
        _sessionTracking.neverShowPanel();
    }

    string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+","%20");
    }
	// result is level_complete : 0 = not done, 1 = not empty, 2 = gold, 3 = platinium
	public void handleLevelFinished (int _finishedLevel, int _selectedWorld, int _finishedLevel_complete) {
		float _delay = 0.4f;
		swipeAllowed = false;
		// The stored state is read before validateLevel overwrites it. A result counts only when
		// the level was below 2, or moves from 2 to 3; the analytics flag records 1 or 0
		// accordingly.
		if (LevelData.getUnlockedWorld () [_selectedWorld] [_finishedLevel] < 2
			|| (LevelData.getUnlockedWorld () [_selectedWorld] [_finishedLevel] == 2 && _finishedLevel_complete == 3)) {
			// Started by name with one object argument; the float array packs level, delay,
			// completion and world, which the coroutine casts back to int.
			StartCoroutine ("showValidateLevel", new float[] { _finishedLevel, _delay, _finishedLevel_complete, _selectedWorld });
			LevelData.validateLevel (_selectedWorld, _finishedLevel, _finishedLevel_complete);
			unlockAchivement (_finishedLevel, _selectedWorld);
			if (_adHandler != null && _adHandler.GetComponent<FacebookTracking> () != null) {
				_adHandler.GetComponent<FacebookTracking> ().LogLevelAchieved (LevelData.lt_levelType, _selectedWorld, _finishedLevel, _finishedLevel_complete,
					PlayerStatistics.GetLevelGameOver (LevelData.lt_levelType, _selectedWorld, _finishedLevel), 1,
					PlayerStatistics.GetLevelContinue(_selectedWorld, _finishedLevel),
					PlayerStatistics.GetLevelInterstitial(LevelData.lt_levelType, _selectedWorld, _finishedLevel),
					PlayerStatistics.GetLevelRetry(LevelData.lt_levelType, _selectedWorld, _finishedLevel));
			}
			_delay += 1.5f;
		} else if (_adHandler != null && _adHandler.GetComponent<FacebookTracking> () != null) {
			_adHandler.GetComponent<FacebookTracking> ().LogLevelAchieved (LevelData.lt_levelType, _selectedWorld, _finishedLevel, _finishedLevel_complete,
				PlayerStatistics.GetLevelGameOver (LevelData.lt_levelType, _selectedWorld, _finishedLevel), 0,
				PlayerStatistics.GetLevelContinue(_selectedWorld, _finishedLevel),
				PlayerStatistics.GetLevelInterstitial(LevelData.lt_levelType, _selectedWorld, _finishedLevel),
				PlayerStatistics.GetLevelRetry(LevelData.lt_levelType, _selectedWorld, _finishedLevel));
		}

		// willUnlockLevel is checked before unlockLevel writes, and the next level's index is
		// finishedLevel + 1.
		if (LevelData.willUnlockLevel(_selectedWorld, _finishedLevel))
		{
			StartCoroutine(showUnlockLevel(new float[] {_finishedLevel + 1,
														_delay, _selectedWorld}));
			LevelData.unlockLevel(_selectedWorld, _finishedLevel + 1 );
			_delay = _delay + 1f;
		}
		// A negative result means no world is unlocked by this one.
		int _finishedWorld = LevelData.worldUnlockedBy (_selectedWorld);
		if ( _finishedWorld >= 0) {
			StartCoroutine(showUnlockWorld(new float[] {_finishedWorld,
															_delay}));
			LevelData.unlockWorld (_finishedWorld);
			_delay = _delay + 1f;
		}
		// Swipes return only after every scheduled effect, and the rating panel is armed at the
		// same moment.
		StartCoroutine(unlockSwipe(_delay));
		updateRemainingLevel ();
		// reseting temp values
		LevelData.si_finishedLevel = -1;
		LevelData.save ();
	}

	/// <summary>
	/// Each check is independent, so one validation can request several achievements, and any
	/// condition still met is requested again on later validations.
	/// </summary>
	public void unlockAchivement(int level, int world){
		string achievementToUnlock = string.Empty;
		// achievement first mission
		if (level == 0 && world == 0) {
			achievementToUnlock = "ACHIEVEMENT_ID_FIRST_MISSION";
			SocialGameHandler.unlockAchievement (achievementToUnlock);
		}

		// achievement cleared world 1
		if (LevelData.atLeastOnelevelDoneByWorld ()) {
			achievementToUnlock = "ACHIEVEMENT_ID_CLEARED_WORLD";
			SocialGameHandler.unlockAchievement (achievementToUnlock);
		}
		// achievement all extrem gold
		if (LevelData.extremeLevelsDoneGold ()) {
			achievementToUnlock = "ACHIEVEMENT_ID_EXTREME_GOLD";
			SocialGameHandler.unlockAchievement (achievementToUnlock);
		}
		// achievement all hard gold
		if (LevelData.hardLevelsDoneGold ()) {
			achievementToUnlock = "ACHIEVEMENT_ID_HARD_GOLD";
			SocialGameHandler.unlockAchievement (achievementToUnlock);
		}
		// achievement all normal gold
		if (LevelData.normalLevelsDoneGold ()) {
			achievementToUnlock = "ACHIEVEMENT_ID_NORMAL_GOLD";
			SocialGameHandler.unlockAchievement (achievementToUnlock);
		}
	}

	/// <summary>
	/// The array holds level, delay and world.
	/// </summary>
	public IEnumerator showUnlockLevel(float[] _levelAndDelay){
		yield return new WaitForSeconds(_levelAndDelay[1]);
		mgo_worldGameObject[(int)_levelAndDelay[2]].GetComponent<WorldMenu>().unlockLevel((int)_levelAndDelay[0]);
	}

	/// <summary>
	/// The array holds level, delay, completion and world.
	/// </summary>
	public IEnumerator showValidateLevel(float[] _levelAndDelay){
		yield return new WaitForSeconds(_levelAndDelay[1]);
		mgo_worldGameObject[(int)_levelAndDelay[3]].GetComponent<WorldMenu> ().validateLevel((int)_levelAndDelay[0], (int)_levelAndDelay[2]);
	}

	/// <summary>
	/// Slides left by the gap to the unlocked world: at world 1, unlocking world 3 calls displace
	/// with 2. It then waits 1 s, longer than the 0.3 s slide, before unlocking that world's first
	/// level and re-enabling swipes.
	/// </summary>
	public IEnumerator showUnlockWorld(float[] _worldAndDelay){
		yield return new WaitForSeconds(_worldAndDelay[1]);
		displace (Token.left, (int)_worldAndDelay[0] - currentWorld);
		yield return new WaitForSeconds(1f);
		unlockWorld ((int)_worldAndDelay[0]);
		swipeAllowed = true;
	}

	public IEnumerator unlockSwipe(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		swipeAllowed = true;
		initializeRatePanelCoroutine();
	}

	public void updateRemainingLevel() {
		for (int i = 0; i < mgo_worldGameObject.Count; i ++) {
			mgo_worldGameObject [i].GetComponent<WorldMenu> ().updateRemainingLevel ();
		}
	}

	/// <summary>
	/// Clears scores, session tracking and the reward.dat file, then reloads the scene so every
	/// menu is rebuilt from the cleared data.
	/// </summary>
	public void reset () {
		LevelData.resetScore ();
		_sessionTracking.reset ();
		IOUtils.deleteFile ("reward.dat");
		SceneManager.LoadScene(1);
	}
	//============================================================================================
	// fonction utiles exterieures
    //============================================================================================
	public override void backPressed()
	{
		if (firstScreen)
		{
            if(Application.platform == RuntimePlatform.Android)
            {
				AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call<bool>("moveTaskToBack", true);
            }
            else
            {
                Application.Quit();
            }
		}
		else
		{
			gotoHome();
		}
	}

	/// <summary>
	/// Selects world 0, level 0 in endless mode and loads scene 2 at once, without the camera
	/// flight. On return, Start sees the endless type, shows home and arms the rating panel.
	/// </summary>
	public void startEndlessLevel()
	{
		preventRatingPanel();
		LevelData.si_selectedLevel = 0;
		LevelData.si_selectedWorld = 0;
		LevelData.lt_levelType = LevelType.endless;
		if (_adHandler != null && _adHandler.GetComponent<FacebookTracking>() != null) {
			_adHandler.GetComponent<FacebookTracking>().userHasStartedLevel(0,0,LevelType.endless);
		}
		SceneManager.LoadScene(2);
	}

	//fonction utile pour le debug
	//----------------------------
	public void unlockWorld () {
		mgo_worldGameObject [currentWorld].GetComponent<WorldMenu> ().unlockLevel (0);
	}

	/// <summary>
	/// An index of -1 is ignored. The next world's menu is rebuilt so it reflects the new unlock
	/// state.
	/// </summary>
	public void unlockWorld (int index) {
		if (index > -1) {
			mgo_worldGameObject [index].GetComponent<WorldMenu> ().unlockLevel (0);
			if (index+1 < mgo_worldGameObject.Count) {
				worldMenuSetup(mgo_worldGameObject[index + 1], (index+1));
			}
		}
	}

	public void updatePanel(int index){
		if (index != -1) {
			worldMenuSetup(mgo_worldGameObject[index], index);
		}
	}

	/// <summary>
	/// Unlocks the first level of every world from index to the last.
	/// </summary>
	public void unlocAllkWorld (int index) {
		for (int _index = index; _index < mgo_worldGameObject.Count; _index ++) {
			mgo_worldGameObject [_index].GetComponent<WorldMenu> ().unlockLevel (0);
		}
	}

	/// <summary>
	/// Every click is logged by GameObject name. A share click also postpones the session tracker's
	/// panel to the next day.
	/// </summary>
	public void buttonClicked(GameObject _button){
		if (_adHandler != null && _adHandler.GetComponent<FacebookTracking>() != null) {
			_adHandler.GetComponent<FacebookTracking>().userHasClickButton(_button.name);
		}
		if (_button.name == "ShareButton") {// facebook share
			// won't appear today
			_sessionTracking.showNextDay();
		} else if (_button.name == "ContinueButtonWithVideo") {
			_adHandler.GetComponent<FacebookTracking>().LogContinueButtonClicked(LevelData.lt_levelType, LevelData.si_selectedWorld, LevelData.si_selectedLevel, LevelData.si_currentRoom, "Shop");
		}
	}

	/// <summary>
	/// Buys the "noads" product directly from the home screen when an ad handler exists.
	/// </summary>
	public void buyNoAds () {
		if (_adHandler != null) {
			_adHandler.GetComponent<Purchaser>().BuyProductFromDirectHome("noads");
		}
	}
}
