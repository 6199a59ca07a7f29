// Scene 1: the menu. The main camera carries WorldManager, which instantiates one world menu per world from
// the prefab and drives the home, store, reward, rating and settings panels under the UIPanel canvas.
using UnityEngine;
using UnityEngine.UI;
using static Make;

public static class MenuScene
{
	public static void Build()
	{
		Transform prefabs = PrefabRoot().transform;

		// the Indicator first: its Start makes the dots that WorldManager's Start shows
		Transform ui = UI("Canvas", null, "UIPanel").transform;
		Add<Canvas>(ui.gameObject);
		Indicator indicator = Add<Indicator>(UI("Indicator", ui));
		GameObject dot = UI("WorldDot", prefabs);
		Fade(dot, Add<Image>(UI("Dot", dot.transform)));
		Fade(dot, Add<Image>(UI("CurrentDot", dot.transform)));
		indicator._indicator = dot;

		GameObject cam = Obj("MainCamera", null, "MainCamera");
		WorldManager wm = Add<WorldManager>(cam);
		wm.mainCamera = Add<Camera>(cam);
		Add<SwipeScript>(cam).rootManager = wm;
		wm.backgroundCamera = Add<Camera>(Obj("BackgroundCamera", null, "BackgroundCamera"));
		wm._adHandler = AdHandler(prefabs);
		wm._worldMenuItem = WorldMenuPrefab(prefabs);
		wm._fogController = Fog(ui).gameObject;

		wm.worldTitle = Label("WorldTitle", ui);
		GameObject back = UI("BackButton", ui);
		Fade(back, Add<Image>(back));
		wm.g_backButton = back;
		wm._indicatorController = indicator.gameObject;

		// home: scores, audio, free life by video, daily gift, share
		GameObject home = Panel("HomePanel", ui, true);
		wm._homePanel = home;
		wm._EndlessScore = Label("EndlessScore", home.transform).gameObject;
		wm._goldScore = Label("GoldScore", home.transform);
		wm._silverScore = Label("SilverScore", home.transform);
		Transform audio = UI("AudioButton", home.transform).transform;
		wm._iconOn = Add<Image>(UI("AudioOn", audio)).gameObject;
		wm._iconOff = Add<Image>(UI("AudioOff", audio)).gameObject;
		UI("ShareButton", home.transform);
		GameObject freeLife = Panel("FreeLifePanel", home.transform, true);
		GameObject videoButton = UI("ContinueButtonWithVideo", freeLife.transform);
		ContinueButton continueButton = Add<ContinueButton>(videoButton);
		Set(continueButton, "messageText", Label("FreeLifeMessage", videoButton.transform).gameObject);
		Set(continueButton, "heartAnimator", Add<Animator>(UI("Heart", videoButton.transform)));
		Set(continueButton, "parentPanel", freeLife.GetComponent<PanelAlpha>());

		// lives, always in view, and the reward panel
		wm._lifeHandler = Lives(ui, freeLife, out RewardPanel rewardPanel);
		wm.g_rewardPanel = rewardPanel;

		GameObject gift = UI("DailyGift", home.transform);
		DailyGiftHandler giftHandler = Add<DailyGiftHandler>(gift);
		GameObject counter = UI("GiftCounter", gift.transform);
		TimeCounter timeCounter = Add<TimeCounter>(counter);
		Set(timeCounter, "_counterText", Add<Text>(counter));
		Set(timeCounter, "parent", giftHandler);
		Set(giftHandler, "rewardPanel", rewardPanel);
		Set(giftHandler, "nextRewardCounter", timeCounter);
		Set(giftHandler, "rewardIndicator", Add<Image>(UI("GiftIndicator", gift.transform)).gameObject);
		wm._dailyGiftHandler = giftHandler;

		wm.g_storePanel = Store(ui).GetComponent<PanelAlpha>();

		// rating: a fading background and the popup tagged RatingPane, with five stars
		GameObject rating = UI("RatingPanel", ui, null, false);
		Fade(rating, Add<Image>(rating));
		wm.g_ratingPanel = rating;
		GameObject popup = Panel("RatePopup", rating.transform, true, "RatingPane");
		Button previous = null;
		for (int i = 1; i <= 5; i++)
		{
			GameObject star = UI("Star" + i, popup.transform);
			RateStarsSelector selector = Add<RateStarsSelector>(star);
			Set(selector, "previousStarButton", previous);
			Set(selector, "selectedImage", Add<Image>(UI("Full", star.transform, null, false)).gameObject);
			Set(selector, "deselectedImage", Add<Image>(UI("Empty", star.transform)).gameObject);
			previous = Add<Button>(star);
		}

		// settings, with the invite button
		GameObject settings = Panel("SettingsPanel", ui, false);
		SettingsPanel settingsPanel = Add<SettingsPanel>(settings);
		Set(settingsPanel, "logInButton", Add<Button>(UI("LoginButton", settings.transform)));
		Set(settingsPanel, "logOutButton", Add<Button>(UI("LogoutButton", settings.transform, null, false)));
		Set(settingsPanel, "shareButton", Add<Button>(UI("ShareAppButton", settings.transform)));
		GameObject invite = UI("InviteButton", settings.transform);
		Set(settingsPanel, "inviteButton", Add<Button>(invite));
		Set(Add<InvitButton>(invite), "label", Label("InviteLabel", invite.transform));
		Set(settingsPanel, "lang", Label("Language", settings.transform));
		Set(settingsPanel, "fbName", Label("FacebookName", settings.transform));
		Set(settingsPanel, "rewardPanel", rewardPanel);
		Set(settingsPanel, "appversion", Label("AppVersion", settings.transform));
	}

	// a world: three level cubes (inactive until WorldMenu.setUp) and the lock panel
	static GameObject WorldMenuPrefab(Transform prefabs)
	{
		GameObject go = Obj("WorldMenu", prefabs);
		WorldMenu world = Add<WorldMenu>(go);
		world.g_topCube = Cube(world, "EasyCube", 0);
		world.g_middleCube = Cube(world, "MediumCube", 1);
		world.g_bottomCube = Cube(world, "HardCube", 2);
		GameObject lockPanel = Panel("LockPanel", go.transform, false);
		UnlockWorldPanel unlock = Add<UnlockWorldPanel>(lockPanel);
		Transform gold = UI("GoldRow", lockPanel.transform).transform, silver = UI("SilverRow", lockPanel.transform).transform;
		Set(unlock, "gold", Label("Gold", gold));
		Set(unlock, "goldCompletion", Label("GoldCompletion", gold));
		Set(unlock, "silver", Label("Silver", silver));
		Set(unlock, "silverCompletion", Label("SilverCompletion", silver));
		world.g_lockPanel = lockPanel;
		return go;
	}

	// the fixed key of each cube's difficulty labels, as LevelCubeMenu.initialize reads it
	static readonly string[] DifficultyKeys = { "world.easy", "world.medium", "world.hard" };

	// the unlocked canvas first, the locked one second: LevelCubeMenu indexes their CrossFadeAlphas so
	static GameObject Cube(WorldMenu world, string name, int difficulty)
	{
		GameObject go = Obj(name, world.transform, null, false);
		LevelCubeMenu cube = Add<LevelCubeMenu>(go);
		Add<Animator>(go);
		Add<AudioSource>(go);
		cube.m_worldMenu = world;
		cube.mi_difficulty = difficulty;
		cube.unlockedCanvas = UI("Unlocked", go.transform);
		Add<Canvas>(cube.unlockedCanvas);
		cube.mtxt_roomCount = Label("RoomCount", cube.unlockedCanvas.transform);
		cube.mtxt_roomDifficultyUnlocked = Label("Difficulty", cube.unlockedCanvas.transform);
		Add<UITextTranslation>(cube.mtxt_roomDifficultyUnlocked.gameObject).ms_translationKey = DifficultyKeys[difficulty];
		Fade(cube.unlockedCanvas, cube.mtxt_roomCount, cube.mtxt_roomDifficultyUnlocked);
		GameObject glow = UI("Glow", cube.unlockedCanvas.transform);
		Add<Image>(glow);
		Add<GrowAndDisapear>(glow);
		cube.lockedCanvas = UI("Locked", go.transform);
		Add<Canvas>(cube.lockedCanvas);
		cube.mtxt_roomDifficultyLocked = Label("Difficulty", cube.lockedCanvas.transform);
		Add<UITextTranslation>(cube.mtxt_roomDifficultyLocked.gameObject).ms_translationKey = DifficultyKeys[difficulty];
		cube.mtxt_infoOnLockClick = Label("Info", cube.lockedCanvas.transform);
		Fade(cube.lockedCanvas, cube.mtxt_roomDifficultyLocked, cube.mtxt_infoOnLockClick);
		cube._cube = Obj("Cube", go.transform);
		return go;
	}
}
