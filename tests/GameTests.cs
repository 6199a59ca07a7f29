// The game from the menu as a person plays it: a story level, game over and retry, the continue,
// finishing a level, endless mode, pause and resume, colour-blind indicators; and a second endless game over.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
	static LevelManager Manager() { return Play.Find<LevelManager>(); }
	static Room RoomNow() { return Play.Find<CubeController>().getCurrentRoom(); }
	static RoomDescription Rule() { return Make.Get<RoomDescription>(Manager(), "m_currentRoom"); }

	// the same colour but for the rounding of a colour transition
	static void SameColor(Color _expected, Color _actual)
	{
		Assert.Equal(new[] { _expected.r, _expected.g, _expected.b, _expected.a }, new[] { _actual.r, _actual.g, _actual.b, _actual.a }, (x, y) => Mathf.Abs(x - y) < 0.001f);
	}

	// what a player who reads the rule does for a good (or a bad) move: a door of that kind, else stay until the timer ends
	static string Move(bool _good)
	{
		foreach (Token door in new[] { Token.up, Token.right, Token.down, Token.left })
			if (Rule().isGood(door) == _good && RoomNow().getDoor(door) is Door d && d.isActiveAndEnabled && !d.hidden)
				return door.ToString();
		return "wait " + (RoomNow().closingDuration - RoomNow().closingTimer).ToString(CultureInfo.InvariantCulture);
	}

	// through _n rooms by good moves
	static void Pass(int _n)
	{
		for (int i = 0; i < _n; i++)
			Play.Do(Move(true), "wait 0.7");
	}

	// waits out the rewind after a continue, as long as the runner's pieces fell
	static void Rewind()
	{
		for (int i = 0; i < 100 && Manager().isGameOver; i++)
			Play.Do("wait 0.1");
	}

	// from the home screen: the worlds, _world swipes to the next ones, the world's first level, the tutorial panel
	// closed and the first room's door taken
	static void Level(int _world)
	{
		List<string> commands = new List<string> { "MainCamera.gotoWorldSelection", "wait 2" };
		for (int i = 0; i < _world; i++)
			commands.AddRange(new[] { "left", "wait 1" });
		commands.AddRange(new[] { "EasyCube#" + _world + ".onUnlockClick", "wait 4", "LevelManager.deactivateTutorialPanel", "up", "wait 0.7" });
		Play.Do(commands.ToArray());
	}

	[Fact]
	public void AStoryLevelStartsWithTheTutorialRoomThenRulesOnATimerAndCountsTheRoomsDown()
	{
		Play.ToMenu();
		string s = Play.Do("MainCamera.gotoWorldSelection", "wait 2", "EasyCube#0.onUnlockClick", "wait 4");
		Assert.StartsWith("== Game", Play.Screen());
		Assert.Contains("[analytics] Level Started {Type=story, World=0, Level=0}", s);
		// the first room: the tutorial, one white door up, the level's title, the ten rooms of world 0's level
		Assert.Contains("panels: TutorialPanel", s);
		Assert.Contains("LevelTitle: " + i18n.t("level.0"), Play.Screen());
		Assert.Contains("Notice: " + i18n.t("game.init.notice"), Play.Screen());
		Assert.Contains("doors: up white\nrooms left: 10", Play.Screen());
		Assert.False(RoomNow().mb_hasTimer);
		// the panel closed and three seconds without moving: the hand shows the swipe
		Play.Do("LevelManager.deactivateTutorialPanel", "wait 3.1");
		Assert.True(Manager()._tutorial.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Appear"));
		// up: a rule, world 0's a direction to take (1.4 s and 0.1 a token, half as long again in a level's first room)
		Play.Do("up", "wait 0.7");
		Assert.Equal(i18n.t("direction." + Move(true)).ToUpper(), RoomNow().roomText.text);
		Assert.Matches("timer [0-9.]+/2.3\ndoors: (up|down|left|right) white(, (up|down|left|right) white){3}\nrooms left: 10", Play.Screen());
		float timer = RoomNow().closingTimer;
		Play.Do("wait 0.3");
		Assert.True(RoomNow().closingTimer > timer);
		// the good door: the next room, the counter one down
		Pass(1);
		Assert.Equal(i18n.t("direction." + Move(true)).ToUpper(), RoomNow().roomText.text);
		Assert.Matches("timer [0-9.]+/1.5\n.*\nrooms left: 09", Play.Screen());
		Assert.DoesNotContain("GameOverPanel", Play.Screen());
	}

	[Fact]
	public void ABadDoorOrTheTimerEndsTheGameWithTheRoomsLeftAndRetryPlaysTheLevelAgain()
	{
		Play.ToMenu();
		Level(0);
		Pass(2);
		string s = Play.Do(Move(false), "wait 1");
		Assert.Contains("[analytics] Game Over {Type=story, World=0, Level=0, Room=2}", s);
		Assert.Contains("panels: GameOverPanel, GameOverNumberPanel\n", Play.Screen());
		Assert.Contains("GameOverMessage: " + i18n.t("world.remaining"), Play.Screen());
		Assert.Contains("GameOverNumber: 8", Play.Screen());
		// no second chance in world 0
		Play.Do("wait 1");
		Assert.DoesNotContain("ContinuePanel", Play.Screen());
		// retry: the level again from its first rule room, until its timer runs out
		Play.Do("LevelManager.restartGame", "wait 1");
		Assert.DoesNotContain("GameOver", Play.Screen());
		Assert.Equal(i18n.t("direction." + Move(true)).ToUpper(), RoomNow().roomText.text);
		Assert.True(RoomNow().mb_hasTimer);
		Assert.Equal(1, PlayerStatistics.GetLevelRetry(LevelType.story, 0, 0));
		s = Play.Do("wait 2.5");
		Assert.Contains("[analytics] Game Over {Type=story, World=0, Level=0, Room=0}", s);
		Assert.Contains("GameOverNumber: 10", Play.Screen());
	}

	[Fact]
	public void AfterAGameOverALifeAVideoOrAPurchaseContinuesBeforeTheCountdownEndsAndTheRunnerRewinds()
	{
		// a player with world 1 open and a life
		Play.Start();
		LevelData.validateLevel(0, 0, 3);
		LevelData.unlockWorld(1);
		LevelData.setLives(1);
		Play.Do("wait 5");
		Level(1);
		Pass(2);
		Play.Do(Move(false), "wait 1");
		// world 1 offers a second chance: the rooms left, the lives, a life or a video, ten seconds to choose
		Assert.Contains("panels: GameOverPanel, GameOverNumberPanel, ContinuePanel", Play.Screen());
		Assert.Contains("RemainingSteps: " + i18n.t("game.continue.rooms") + " 18", Play.Screen());
		Assert.Contains("RemainingLifes: 1", Play.Screen());
		Assert.Matches("images: .*ContinueLifeButton, ContinueButtonWithVideo", Play.Screen());
		Assert.DoesNotContain("ContinueBuyButton", Play.Screen());
		Assert.Contains("Counter: 10", Play.Screen());
		Play.Do("wait 3");
		Assert.Contains("Counter: 7", Play.Screen());
		// a life: the panels go, the runner's pieces rewind under the rewind overlay, then the same room again
		string rule = RoomNow().roomText.text;
		string s = Play.Do("ContinuePanel.continueGame", "wait 1");
		Assert.Single(Regex.Matches(s, "\\[analytics\\] Continue 1 "));
		Assert.Equal(1, PlayerStatistics.GetLevelContinue(1, 0));
		Assert.Equal(0, LevelData.getLives());
		Assert.DoesNotContain("GameOverPanel", Play.Screen());
		Assert.Matches("images: .*RewindPanel", Play.Screen());
		Rewind();
		Assert.Equal(rule, RoomNow().roomText.text);
		Assert.Equal(2, LevelData.si_finishedLevel_complete);
		Pass(1);
		Assert.DoesNotContain("RewindPanel", Play.Screen());
		Assert.Contains("rooms left: 17", Play.Screen());
		// no life left: a video or the emergency pack; the video continues without costing a life
		Play.Do(Move(false), "wait 1");
		Assert.Matches("images: .*ContinueBuyButton, .*ContinueButtonWithVideo", Play.Screen());
		Assert.DoesNotContain("ContinueLifeButton", Play.Screen());
		s = Play.Do("Lives.showRewardedVideo 1", "wait 1");
		Assert.Contains("[ads] rewarded video watched to the end", s);
		Assert.DoesNotContain("ContinuePanel", Play.Screen());
		Assert.Matches("images: .*RewindPanel", Play.Screen());
		Assert.Equal(0, LevelData.getLives());
		Rewind();
		Pass(1);
		Assert.Contains("rooms left: 16", Play.Screen());
		// the purchase is declined here: the panel waits until its countdown ends, the game over stays
		Play.Do(Move(false), "wait 1");
		s = Play.Do("ContinuePanel.buy");
		Assert.Contains("[store] purchase of inGameLifePack declined", s);
		Assert.Contains("ContinuePanel", Play.Screen());
		Play.Do("wait 12");
		Assert.DoesNotContain("ContinuePanel", Play.Screen());
		Assert.Contains("panels: GameOverPanel, GameOverNumberPanel", Play.Screen());
	}

	[Fact]
	public void AFinishedLevelShowsItsPanelThenTheMenuValidatesItGoldOrSilverAndUnlocksTheNext()
	{
		// world 0's first level without a second chance: gold, level 2 and world 1 open, three lives won
		Play.ToMenu();
		Level(0);
		Pass(10);
		Assert.Contains("panels: LevelTransitionPanel", Play.Screen());
		Assert.Contains("EndTitle: " + i18n.t("end.gold"), Play.Screen());
		Assert.Contains("EndUnlocked: " + i18n.t("end.unlock"), Play.Screen());
		Assert.Contains("EndFirstLevelReward: " + i18n.t("end.lives"), Play.Screen());
		Assert.Equal(3, LevelData.getLives());
		string s = Play.Do("wait 8");
		Assert.StartsWith("== Menu", Play.Screen());
		Assert.Contains("[analytics] Level Achieved {Type=story, World=0, Level=0, Rank=3, Game Over=0, First Time=1", s);
		Assert.Equal(new[] { 3, 1, 0 }, LevelData.getUnlockedWorld()[0]);
		Assert.Equal(new[] { 1, 0, 0 }, LevelData.getUnlockedWorld()[1]);
		Assert.Matches("\\[social\\] achievements: .*ACHIEVEMENT_ID_FIRST_MISSION 100%", Play.Do("MainCamera.showAchievementUI"));
		// world 1's first level with a life spent on a second chance: silver, its second level open, no reward
		Play.Do("EasyCube#1.onUnlockClick", "wait 4", "LevelManager.deactivateTutorialPanel", "up", "wait 0.7");
		Pass(2);
		Play.Do(Move(false), "wait 1");
		Assert.Contains("ContinuePanel", Play.Screen());
		Play.Do("ContinuePanel.continueGame", "wait 1");
		Rewind();
		Pass(18);
		Assert.Contains("EndTitle: " + i18n.t("end.silver"), Play.Screen());
		Assert.Contains("EndUnlocked: ", Play.Screen());
		Assert.DoesNotContain("EndFirstLevelReward", Play.Screen());
		// a pause and resume just after the menu starts sends it home, and the finished level's world gets its state
		while (!Play.Screen().StartsWith("== Menu"))
			Play.Do("wait 0.1");
		Play.Do("wait 0.1", "pause", "resume", "wait 5");
		Assert.Equal(new[] { 3, 1, 0 }, LevelData.getUnlockedWorld()[0]);
		Assert.Equal(new[] { 2, 1, 0 }, LevelData.getUnlockedWorld()[1]);
		Assert.Equal(2, LevelData.getLives());
	}

	[Fact]
	public void EndlessSpeedsUpEvery32RoomsTakesTheLevelsColoursAndKeepsAndSendsTheBestScore()
	{
		Play.ToMenu();
		Play.Do("MainCamera.startEndlessLevel", "wait 4", "LevelManager.deactivateTutorialPanel", "up", "wait 0.7");
		// endless level 0 has five rooms: the sixth room takes level 1's colours
		Pass(5);
		Play.Do("wait 1");
		SameColor(LevelData.getLevelColors(1)[0], GameObject.FindWithTag("BackgroundCamera").GetComponent<Camera>().backgroundColor);
		SameColor(LevelData.getLevelColors(1)[3], Play.Find<CubeController>().theCube.GetComponent<MeshRenderer>().material.color);
		// a good door taken on the frame the next room appears, the runner still waiting at its door, leads into that room
		for (int i = 0; i < 10 && Move(true).StartsWith("wait"); i++)
			Pass(1);
		Play.Do(Move(true));
		for (int i = 0; i < 60 && (Play.Find<PlayerControler>().transform.localPosition.x != 1000f || Play.Find<CubeController>().isCubeRotating()); i++)
			Play.Do("wait 0.03");
		int counter = Manager().getRoomGenerator().getRoomCountBeforeEnd();
		Play.Do("LevelManager.autoPlay", "wait 0.7");
		Assert.Equal(counter + 1, Manager().getRoomGenerator().getRoomCountBeforeEnd());
		// on to 32 rooms passed: the speed-up panel, then rooms a tenth shorter
		for (int i = 0; i < 40 && !Play.Screen().Contains("SpeedUpPanel"); i++)
			Pass(1);
		Assert.Contains("SpeedUpPanel", Play.Screen());
		Play.Do("wait 1.2");
		Assert.DoesNotContain("SpeedUpPanel", Play.Screen());
		Assert.Equal(0.9f * Mathf.Max(Rule().getRoomTime(), 0.6f), RoomNow().closingDuration, 4);
		// a bad move: 32 rooms passed, a new best score, sent to the leaderboard and shown on the home screen
		string s = Play.Do(Move(false), "wait 1");
		Assert.Contains("[analytics] Highscore 32 {Type=endless, World=0, Level=3}", s);
		Assert.Contains("GameOverMessage: " + i18n.t("world.passed"), Play.Screen());
		Assert.Contains("GameOverNumber: 32", Play.Screen());
		Assert.True(Manager().gameOverHighscore.gameObject.activeInHierarchy);
		Play.Do("LevelManager.deactivateContinuePanel", "wait 1", "RootManager.levelSelectionScene", "wait 3");
		Assert.Contains("EndlessScore: 32 PTS", Play.Screen());
		Assert.Contains("[social] leaderboard YOUR_LEADERBOARD_ID: best score 32", Play.Do("MainCamera.showLeaderboardUI"));
	}

	[Fact]
	public void LaterEndlessGameOversShowThePanelAndItsNumberAgain()
	{
		Play.ToMenu();
		Play.Do("MainCamera.startEndlessLevel", "wait 4", "LevelManager.deactivateTutorialPanel", "up", "wait 0.7");
		Play.Do(Move(false), "wait 1");
		Assert.Contains("GameOverNumber: 0", Play.Screen());
		// the number's panel faded out with each retry: no better score leaves its number white, a new best colours it
		foreach ((int rooms, Color color) in new[] { (0, Color.white), (1, new Color(1f, 0.76876265f, 0.16176468f, 1f)) })
		{
			Play.Do("LevelManager.restartGame", "wait 1");
			Pass(rooms);
			string s = Play.Do(Move(false), "wait 1");
			Assert.DoesNotContain("Error", s);
			Assert.Contains("panels: GameOverPanel, GameOverNumberPanel", Play.Screen());
			Assert.Contains("GameOverNumber: " + rooms, Play.Screen());
			Assert.Equal(color, Manager().gameOverNumber.color);
		}
	}

	[Fact]
	public void PauseStopsTheRoomWithItsDoorsHiddenAndResumeGoesOnWhereItWas()
	{
		Play.ToMenu();
		Level(0);
		Play.Do("wait 0.3");
		float timer = RoomNow().closingTimer;
		// paused, the application runs no frames: time and the room's timer stand still, a key press reaches nothing
		float time = Time.time;
		string s = Play.Do("pause", "wait 5", "up");
		Assert.Contains("doors: \n", Play.Screen());
		Assert.DoesNotContain("GameOver", s);
		Assert.Equal(time, Time.time);
		Assert.Equal(timer, RoomNow().closingTimer);
		Play.Do("resume");
		Assert.Matches("doors: (up|down|left|right) white(, (up|down|left|right) white){3}\n", Play.Screen());
		Assert.True(RoomNow().closingTimer > timer);
		Pass(1);
		Assert.Contains("rooms left: 09", Play.Screen());
		// back in the worlds of the menu, a resume goes home
		Play.Do("RootManager.levelSelectionScene", "wait 3");
		Assert.DoesNotContain("HomePanel", Play.Screen());
		Play.Do("pause", "resume", "wait 1");
		Assert.Contains("panels: HomePanel", Play.Screen());
	}

	[Fact]
	public void ColourBlindModeWritesTheDoorColoursAndHidesThemWhilePausedOffItShowsNothing()
	{
		Dictionary<Token, string> indics = new Dictionary<Token, string> { { Token.up, "TopIndic" }, { Token.down, "BottomIndic" }, { Token.left, "LeftIndic" }, { Token.right, "RightIndic" } };
		foreach (int colorblind in new[] { 0, 1 })
		{
			Play.Start();
			LevelData.unlockWorld(3);
			PlayerPrefs.SetInt("colorblind", colorblind);
			Play.Do("wait 5");
			// world 3, colours: each coloured door's colour as a word where its indicator is, white ones without
			Level(3);
			Assert.Contains(RoomNow().getDoors(), d => d.getTokenColor() != Token.white);
			foreach (Door door in RoomNow().getDoors())
			{
				string line = indics[door.getDirection()] + ": ";
				if (colorblind == 1 && door.getTokenColor() != Token.white)
					Assert.Contains(line + i18n.t("direction." + door.getTokenColor()), Play.Screen());
				else
					Assert.DoesNotContain(line, Play.Screen());
			}
			Assert.Equal(colorblind == 1, Play.Screen().Contains("ColorBlindIndicPanel"));
		}
		// while the application is paused the words go with the doors
		Play.Do("pause");
		Assert.DoesNotContain("ColorBlindIndicPanel", Play.Screen());
		Play.Do("resume");
		Assert.Contains("ColorBlindIndicPanel", Play.Screen());
	}
}
