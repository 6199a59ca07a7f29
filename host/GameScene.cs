// Scene 2: the game. A cube of six rooms (one a face, four doors on its edges) turns under the runner, who stands at
// the origin on the top face; LevelManager and RootManager drive it, with the panels they show under one canvas.
// Start runs in the order the components are added: the rooms, then LevelManager, then RootManager (whose Start
// builds the first room with the doors the rooms collected and the camera LevelManager found).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Make;

public static class GameScene
{
	const float Half = 1.5f; // half the cube's side: a room's centre to its doors, the runner's run (halfCubeDist)

	public static void Build()
	{
		Transform prefabs = PrefabRoot().transform;

		// the camera whose colour LevelManager sets (ColorBlinker.get adds the blinker to it) and the event system
		// SwipeScript asks about a finger's position
		Add<Camera>(Obj("BackgroundCamera", null, "BackgroundCamera"));
		Add<EventSystem>(Obj("EventSystem"));

		// the cube, its centre half a side under the runner; room i on face i (0 top, 1 -z, 2 +z, 3 +x, 4 -x, 5 bottom),
		// as CubeController's room indices (down 1, up 2, right 3, left 4, back 5) say
		GameObject cube = Obj("Cube");
		cube.transform.position = new Vector3(0f, -Half, 0f);
		CubeController cubeController = Add<CubeController>(cube);
		Add<MeshRenderer>(cube);
		cubeController.theCube = cube;
		Vector3[] faces = { Vector3.up, Vector3.back, Vector3.forward, Vector3.right, Vector3.left, -Vector3.up };
		Vector3[] turns = { Vector3.zero, new Vector3(-90, 0, 0), new Vector3(90, 0, 0), new Vector3(0, 0, -90), new Vector3(0, 0, 90), new Vector3(180, 0, 0) };
		cubeController.cubeRoom = new List<Room>();
		for (int i = 0; i < 6; i++)
			cubeController.cubeRoom.Add(Room("Room" + i, cube.transform, faces[i], Quaternion.Euler(turns[i].x, turns[i].y, turns[i].z), i == 0));

		// the room's timer: four bars whose scale and shader value the room sets
		GameObject timer = Obj("RemainingTime");
		for (int i = 0; i < 4; i++)
			Add<MeshRenderer>(Obj("TimeBar" + i, timer.transform));
		cubeController.remainingTimeSquare = timer;

		// the spinning cubes that point at the good doors after a game over
		Transform rotCubes = Obj("RotatingCubes").transform;
		cubeController.rotCubes = new List<RotatingCube>
		{
			RotCube(rotCubes, Token.up, new Vector3(0f, 0f, 1f)),
			RotCube(rotCubes, Token.right, new Vector3(1f, 0f, 0f)),
			RotCube(rotCubes, Token.down, new Vector3(0f, 0f, -1f)),
			RotCube(rotCubes, Token.left, new Vector3(-1f, 0f, 0f))
		};

		// the runner: moved by PlayerControler, its trigger check sphere ahead of it (it faces where it runs), so it
		// reaches the door it runs to and not the one at its back when it comes into the next room
		GameObject player = Obj("Player");
		PlayerControler controler = Add<PlayerControler>(player);
		Add<ThirdPersonCharacter>(player);
		Add<Animator>(player);
		Add<Rigidbody>(player).isKinematic = true;
		SphereCollider body = Add<SphereCollider>(player);
		body.center = new Vector3(0f, 0f, 1f);
		body.radius = 0.3f;
		controler.cubeController = cubeController;
		controler.halfCubeDist = Half;
		controler.animationLength = 0.3f;
		controler.m_stepSource = Add<AudioSource>(player);
		controler.m_teleportSource = Add<AudioSource>(player);

		// the pieces the runner breaks into
		GameObject part = Obj("RunnerPart", prefabs);
		Add<Rigidbody>(part);
		Add<RunnerPart>(part);
		GameObject parts = Obj("RunnerParts");
		GenerateRunnerPart generatePart = Add<GenerateRunnerPart>(parts);
		Add<AudioSource>(parts);
		generatePart.runnerPart = part;

		Transform ui = UI("Canvas").transform;
		Add<Canvas>(ui.gameObject);
		FogController fog = Fog(ui);

		Text levelTitle = Label("LevelTitle", ui);
		cubeController.mtxt_notice = Label("Notice", ui);

		// lives, the video button of the first room, the reward
		LifeHandler lifeHandler = Lives(ui, Panel("FreeLifePanel", ui, false), out RewardPanel rewardPanel);

		// the first room's tutorial: a panel, then the hand that shows the swipe up
		GameObject tutorialPanel = UI("TutorialPanel", ui, null, false);
		Fade(tutorialPanel, Add<Image>(tutorialPanel));
		GameObject tutorialHand = UI("TutorialHand", ui);
		Add<Animator>(tutorialHand);

		GameObject indics = Panel("ColorBlindIndicPanel", ui, false);
		DoorColorBlindIndic top = Indic("TopIndic", indics.transform), bottom = Indic("BottomIndic", indics.transform),
			left = Indic("LeftIndic", indics.transform), right = Indic("RightIndic", indics.transform);

		// game over: the rooms left (or passed) and the buttons
		GameObject gameOver = Panel("GameOverPanel", ui, false);
		GameOverPanel gameOverPanel = Add<GameOverPanel>(gameOver);
		Text gameOverMessage = Label("GameOverMessage", gameOver.transform);
		Text highscore = Label("GameOverHighscore", gameOver.transform);
		GameObject share = ButtonObj("InGameShareButton", gameOver.transform);
		ShareEverywhere shareEverywhere = Add<ShareEverywhere>(share);
		shareEverywhere.tohide = new GameObject[0];
		shareEverywhere._nativeShareOther = Add<NativeShare>(share);
		Set(gameOverPanel, "shareButton", share);
		Set(gameOverPanel, "shopButton", ButtonObj("InGameShopButton", gameOver.transform));
		Set(gameOverPanel, "noAdButton", ButtonObj("InGameRemoveAdButton", gameOver.transform));
		GameObject gameOverNumberPanel = Panel("GameOverNumberPanel", ui, false);
		Text gameOverNumber = Label("GameOverNumber", gameOverNumberPanel.transform);

		// continue after a game over: a life, a purchase or a video, before the counter ends
		GameObject cont = Panel("ContinuePanel", ui, false);
		ContinuePanel continuePanel = Add<ContinuePanel>(cont);
		Set(continuePanel, "lifeHandler", lifeHandler);
		Set(continuePanel, "remainingStep", Label("RemainingSteps", cont.transform));
		Set(continuePanel, "reaminingLifes", Label("RemainingLifes", cont.transform));
		Set(continuePanel, "_continueLifeButton", ButtonObj("ContinueLifeButton", cont.transform).GetComponent<Button>());
		GameObject buy = ButtonObj("ContinueBuyButton", cont.transform);
		Set(continuePanel, "_continueBuyButton", buy.GetComponent<Button>());
		Set(continuePanel, "_continueBuyButtonPrice", Label("BuyPrice", buy.transform));
		Set(continuePanel, "_continueBuyButtonTitle", Label("BuyTitle", buy.transform));
		Set(continuePanel, "_continueVideoButton", ButtonObj("ContinueButtonWithVideo", cont.transform).GetComponent<Button>());
		Set(continuePanel, "_endlessDisclaimer", Label("EndlessDisclaimer", cont.transform));
		Set(lifeHandler, "_continuePanel", continuePanel);
		GameObject count = UI("Counter", cont.transform);
		Add<Text>(count);
		Counter counter = Add<Counter>(count);

		GameObject transition = Panel("LevelTransitionPanel", ui, false);
		EndLevelPanel endLevel = Add<EndLevelPanel>(transition);
		Set(endLevel, "title", Label("EndTitle", transition.transform));
		Set(endLevel, "unlocked", Label("EndUnlocked", transition.transform));
		Set(endLevel, "firstLevelReward", Label("EndFirstLevelReward", transition.transform));
		GameObject speedUp = Panel("SpeedUpPanel", ui, false);
		GameObject loading = Panel("LoadingBeforeAd", ui, false);

		// the rewind's overlay: FadeByMaterial fades its material and its renderer, and switches both off at Start
		GameObject rewind = UI("RewindPanel", ui);
		FadeByMaterial rewindPanel = Add<FadeByMaterial>(rewind);
		CanvasRenderer rewindRenderer = Add<CanvasRenderer>(rewind);
		rewindRenderer.SetAlpha(0f);
		Set(rewindPanel, "myImage", rewindRenderer);
		Add<Image>(rewind);

		// the in-game shop: the life packs the Purchaser sells from a shop, and the restore button
		StorePanel storePanel = Store(ui);

		GameObject managers = Obj("LevelManager");
		LevelManager levelManager = Add<LevelManager>(managers);
		levelManager.cubeController = cubeController;
		levelManager.gameOverHighscore = highscore;
		levelManager._adHandler = AdHandler(prefabs);
		levelManager._storePanel = storePanel;
		levelManager._rewardPanel = rewardPanel;
		levelManager._tutorial = tutorialHand;
		Set(levelManager, "topIndic", top);
		Set(levelManager, "bottomIndic", bottom);
		Set(levelManager, "leftIndic", left);
		Set(levelManager, "rightIndic", right);
		Set(levelManager, "lifeHandler", lifeHandler);
		Set(levelManager, "loadingBeforeAd", loading.GetComponent<PanelAlpha>());
		Set(levelManager, "_rewindPanel", rewindPanel);
		levelManager.generatePart = generatePart;
		levelManager._fogController = fog.gameObject;
		levelManager.gameOverPanel = gameOver;
		levelManager.continuePanel = cont;
		levelManager.tutorialPanel = tutorialPanel;
		levelManager.gameOverPanelNumber = gameOverNumberPanel;
		levelManager.colorBlindIndicPanel = indics.GetComponent<PanelAlpha>();
		levelManager.gameOverNumber = gameOverNumber;
		levelManager.gameOverMessage = gameOverMessage;
		levelManager.levelTransitionPanel = transition;
		levelManager.speedUpPanel = speedUp;
		levelManager.levelTitle = levelTitle;
		levelManager.cubeList = new GameObject[0];
		Set(continuePanel, "levelManager", levelManager);
		Set(counter, "manager", levelManager);
		Set(endLevel, "levelManager", levelManager);

		GameObject root = Obj("RootManager");
		RootManager rootManager = Add<RootManager>(root);
		rootManager.levelManager = levelManager;
		Add<SwipeScript>(root).rootManager = rootManager;
		levelManager.rootManager = rootManager;
	}

	// a room on a face of the cube: its four doors on the face's edges, its canvas with the rule, the rooms left and
	// the lie mark (CrossFadeAlpha 0 the big indicator, 1 the rooms left, 2 the lie, as Room and LevelManager index them)
	static Room Room(string name, Transform cube, Vector3 face, Quaternion turn, bool current)
	{
		GameObject go = Obj(name, cube);
		go.transform.localPosition = face * Half;
		go.transform.localRotation = turn;
		Room room = Add<Room>(go);
		room.isActive = current;
		room.UpDoor = Door("UpDoor", go.transform, new Vector3(0f, 0f, Half));
		room.DownDoor = Door("DownDoor", go.transform, new Vector3(0f, 0f, -Half));
		room.LeftDoor = Door("LeftDoor", go.transform, new Vector3(-Half, 0f, 0f));
		room.RightDoor = Door("RightDoor", go.transform, new Vector3(Half, 0f, 0f));
		GameObject canvas = UI("Canvas", go.transform);
		room.canvas = Add<Canvas>(canvas);
		room.roomText = Label("RoomText", canvas.transform);
		Image bigIndic = Add<Image>(UI("BigIndicator", canvas.transform));
		GameObject roomLeft = UI("RoomLeft", canvas.transform);
		room.mtxt_roomLeft = Label("RoomLeftText", roomLeft.transform);
		room.lieImage = UI("LieImage", canvas.transform, null, false);
		Fade(canvas, bigIndic);
		Fade(canvas, room.mtxt_roomLeft);
		Fade(canvas, Add<Image>(room.lieImage));
		return room;
	}

	// a door tagged Door, with the trigger the runner reaches (beyond the door: a runner on the door's spot facing it is
	// inside, whichever way it came, one that leaves it facing into the room is not), and its glowing block of two planes
	static GameObject Door(string name, Transform room, Vector3 position)
	{
		GameObject go = Obj(name, room, "Door");
		go.transform.localPosition = position;
		SphereCollider trigger = Add<SphereCollider>(go);
		trigger.isTrigger = true;
		trigger.center = position * (0.7f / Half);
		trigger.radius = 0.5f;
		GameObject block = Obj("DoorBlock", go.transform);
		DoorGlow glow = Add<DoorGlow>(block);
		glow._doorPlanes = new List<GameObject>();
		for (int i = 0; i < 2; i++)
		{
			GameObject plane = Obj("Plane" + i, block.transform);
			Add<MeshRenderer>(plane);
			glow._doorPlanes.Add(plane);
		}
		Add<Door>(go).doorBlock = block;
		return go;
	}

	static RotatingCube RotCube(Transform parent, Token direction, Vector3 position)
	{
		GameObject go = Obj("RotCube" + direction, parent);
		go.transform.localPosition = position;
		RotatingCube rotCube = Add<RotatingCube>(go);
		rotCube.direction = direction;
		rotCube.meshes = new List<MeshRenderer> { Add<MeshRenderer>(go) };
		return rotCube;
	}

	static DoorColorBlindIndic Indic(string name, Transform parent)
	{
		return Add<DoorColorBlindIndic>(Label(name, parent).gameObject);
	}

	static GameObject ButtonObj(string name, Transform parent)
	{
		GameObject go = UI(name, parent);
		Add<Image>(go);
		Add<Button>(go);
		return go;
	}
}
