// The menu from the start (splash, home, worlds, daily gift, free life, rating, settings, audio,
// leaderboard, reset, save and load across two runs of the start program, analytics) and the unlock rules.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// a player whose saves _write changes after a first start; gives the folder to start again from
	static string Saved(Action _write)
	{
		Play.Start();
		_write();
		return Play.DataPath;
	}

	// the menu opened after the game scene hands back a finished level, as LevelManager sets it
	static string AfterLevel(string _path, int _world, int _level, int _complete)
	{
		Play.Start(_path);
		LevelData.si_selectedWorld = _world;
		LevelData.si_selectedLevel = _level;
		LevelData.si_finishedLevel = _level;
		LevelData.si_finishedLevel_complete = _complete;
		return Play.Do("wait 5");
	}

	// a text of a language's pack
	static string T(string _lang, string _key)
	{
		return Resources.Load<TranslationPack>("Translations/" + _lang).translate(_key);
	}

	static Color Background()
	{
		return GameObject.FindWithTag("BackgroundCamera").GetComponent<Camera>().backgroundColor;
	}

	static void Group(int _group)
	{
		IOUtils.save("playerStats.dat", new PlayerStatistics.Player { playerGroup = _group });
	}

	[Fact]
	public void SplashShowsAnInterstitialBelowGroup666ElseWaitsThenOpensTheMenu()
	{
		Play.Start(Saved(() => Group(665)));
		string s = Play.Do("wait 1.5");
		Assert.Contains("[ads] interstitial shown", s);
		Assert.Contains("[analytics] Interstitial Seen {Type=story, World=0, Level=0, Room=0, Where=Splashscreen}", s);
		Assert.Contains("panels: HomePanel", Play.Screen());
		// group 666, and a no-ads player of an ad group: one second, then a plain two-second wait
		foreach (Action write in new Action[] { () => Group(666), () => { Group(0); LevelData.setNoAds(true); } })
		{
			Play.Start(Saved(write));
			s = Play.Do("wait 2.8");
			Assert.StartsWith("== Splash", Play.Screen());
			s += Play.Do("wait 0.5");
			Assert.DoesNotContain("[ads] interstitial shown", s);
			Assert.Contains("HomePanel", Play.Screen());
		}
	}

	[Fact]
	public void HomeShowsBestScoreGoldCompletionLivesAudioAndTheFirstRunLanguage()
	{
		string s = Play.ToMenu(Saved(() => { LevelData.validateLevel(0, 0, 3); LevelData.validateLevel(0, 1, 2); LevelData.addScore(12); LevelData.addScore(7); LevelData.setLives(5); }));
		Assert.Contains("EndlessScore: 12 PTS", s);
		Assert.Contains("GoldScore: 1", s);
		// two of the thirty levels finished
		Assert.Contains("SilverScore: 6%", s);
		Assert.Contains("LifeText: 5", s);
		Assert.Matches("images: .*AudioOn", Play.Screen());
		Assert.DoesNotContain("AudioOff", Play.Screen());
		// a new player takes the system's language, kept once saved
		string lang = Environment.GetEnvironmentVariable("LANG");
		try
		{
			Environment.SetEnvironmentVariable("LANG", "it_IT.UTF-8");
			Play.ToMenu();
			Assert.Equal("IT", LevelData.lang);
			Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
			Play.ToMenu(Play.DataPath);
			Assert.Contains("WorldTitle: " + T("IT", "level.0"), Play.Do("MainCamera.gotoWorldSelection", "wait 1"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void BrowseWorldsShowsTitlesIndicatorsColoursAndWhatLockedWorldsNeed()
	{
		Play.ToMenu(Saved(() => LevelData.setLang("EN")));
		string s = Play.Do("MainCamera.gotoWorldSelection", "wait 1");
		Assert.Contains("world 0: levels 1 0 0", s);
		Assert.Contains("WorldTitle: Directions", s);
		Assert.Contains("indicators: @ooooooooo", s);
		Assert.Equal(LevelData.getLevelColors(0)[0], Background());
		// world 1 needs one finished level and no gold: the gold row is hidden
		s = Play.Do("left", "wait 1");
		Assert.Contains("WorldTitle: Not", s);
		Assert.Contains("indicators: o@oooooooo", s);
		Assert.Contains("SilverRow/Silver: Finish 1 level", s);
		Assert.Contains("SilverRow/SilverCompletion: 0/1", s);
		Assert.DoesNotContain("GoldRow", s);
		Assert.Equal(LevelData.getLevelColors(1)[0], Background());
		s = Play.Do("left", "wait 1");
		Assert.Contains("SilverRow/Silver: Finish 3 levels", s);
		Assert.Contains("GoldRow/GoldCompletion: 0/1", s);
		s = Play.Do("right", "wait 1");
		Assert.Contains("world 1: levels 0 0 0", s);
		s = Play.Do("back", "wait 1");
		Assert.Contains("panels: HomePanel", s);
		Assert.DoesNotContain("WorldTitle", Play.Screen());
		Assert.Equal(LevelData.getLevelColors(0)[0], Background());
	}

	[Fact]
	public void AFinishedLevelTurnsGoldOverSilverAndStaysGold()
	{
		// a level finished after a continue (silver), again without one: gold; again with one: it stays gold
		AfterLevel(null, 0, 0, 2);
		string path = Play.DataPath;
		AfterLevel(path, 0, 0, 3);
		Assert.Equal(3, LevelData.getUnlockedWorld()[0][0]);
		AfterLevel(path, 0, 0, 2);
		Assert.Equal(3, LevelData.getUnlockedWorld()[0][0]);
	}

	[Fact]
	public void UnlockRulesAtTheFirstAndLastWorldAndGoldAgainstSilver()
	{
		Play.Start();
		// the first world needs nothing and is open on its first level
		Assert.False(LevelData.remainingLevelToUnlock(0));
		Assert.Equal(new[] { 1, 0, 0 }, LevelData.getUnlockedWorld()[0]);
		Assert.Equal(1, LevelData.getNextWorldUnlockable());
		// three finished levels without gold leave world 2 locked; the same level at gold opens it
		LevelData.validateLevel(0, 0, 2);
		LevelData.validateLevel(0, 1, 2);
		LevelData.unlockWorld(1);
		LevelData.validateLevel(1, 0, 2);
		Assert.Equal(-1, LevelData.worldUnlockedBy(1));
		Assert.False(LevelData.willUnlockWorld(1, 0, 2));
		Assert.True(LevelData.willUnlockWorld(1, 0, 3));
		LevelData.validateLevel(1, 0, 3);
		Assert.Equal(2, LevelData.worldUnlockedBy(1));
		// a world's last level opens no next level, the last world no world
		Assert.False(LevelData.willUnlockLevel(0, 2));
		for (int w = 2; w < 10; w++) LevelData.unlockWorld(w);
		Assert.Equal(10, LevelData.getNextWorldUnlockable());
		Assert.Equal(-1, LevelData.worldUnlockedBy(9));
		Assert.False(LevelData.willUnlockWorld(9, 0, 3));
	}

	[Fact]
	public void DailyGiftGivesALifeTwelveHoursAfterTheLastAndCountsDown()
	{
		string s = Play.ToMenu(Saved(() => LevelData.setLang("EN")));
		Assert.Matches("GiftCounter: 11:59:\\d\\d", s);
		Assert.DoesNotContain("RewardPanel", s);
		IOUtils.save("reward.dat", new DailyGiftHandler.RewardTimeStamp { _timeStamp = DateTime.Now.AddHours(-12).AddMinutes(-1) });
		s = Play.ToMenu(Play.DataPath);
		Assert.Contains("[analytics] Reward Taken {Where=Home Screen, Type=daily}", s);
		Assert.Contains("RewardMessage: Your daily gift", s);
		Assert.Contains("RewardNextIn: Next gift in 12:00:00", s);
		Assert.Contains("LifeText: 1", Play.Screen());
		Assert.Matches("GiftCounter: 11:59:\\d\\d", Play.Screen());
		Assert.Equal(1, LevelData.getLives());
	}

	[Fact]
	public void DailyGiftStampInTheFutureMarksACheaterForGood()
	{
		string path = Saved(() => IOUtils.save("reward.dat", new DailyGiftHandler.RewardTimeStamp { _timeStamp = DateTime.Now.AddHours(1) }));
		string s = Play.ToMenu(path);
		Assert.Contains("[analytics] Cheater Spotted {Type=daily}", s);
		Assert.DoesNotContain("GiftCounter", Play.Screen());
		// twelve hours after the stamp the cheater still gets no gift
		DailyGiftHandler.RewardTimeStamp stamp = (DailyGiftHandler.RewardTimeStamp)IOUtils.load("reward.dat");
		stamp._timeStamp = DateTime.Now.AddHours(-13);
		IOUtils.save("reward.dat", stamp);
		s = Play.ToMenu(path);
		Assert.DoesNotContain("Reward Taken", s);
		Assert.Equal(0, LevelData.getLives());
	}

	[Fact]
	public void RewardedVideoInTheMenuGivesALifeOnceALevelWasStarted()
	{
		// before any level the button stays off
		Assert.DoesNotContain("[ads] rewarded video shown", Play.ToMenu() + Play.Do("ContinueButtonWithVideo.cliked", "wait 3"));
		PlayerPrefs.SetInt("firstLevelStarted", 1);
		Play.ToMenu(Play.DataPath);
		string s = Play.Do("ContinueButtonWithVideo.cliked", "wait 3");
		Assert.Contains("[ads] rewarded video watched to the end", s);
		Assert.Contains("RewardMessage: " + i18n.t("reward.win"), s);
		Assert.Contains("RewardQuantity: +1", s);
		Assert.Matches(@"\[analytics\] Rewarded Video Seen 1 \{Type=story, .*Where=Menu\}", s);
		Assert.Contains("LifeText: 1", Play.Screen());
		Assert.Equal(1, LevelData.getLives());
	}

	[Fact]
	public void RatePanelShowsAfterEngagementAndRatingOrContactStopsIt()
	{
		string path = Saved(() => IOUtils.save("sessionData.dat", new SessionTracking.SessionData { shouldShowInNextMenu = true }));
		string s = AfterLevel(path, 0, 0, 3) + Play.Do("wait 6");
		Assert.Contains("[analytics] Rate Displayed", s);
		Assert.Contains("RatePopup", Play.Screen());
		// a star fills itself and the ones before it
		s = Play.Do("Star3.ChangeImageAtSelect");
		Assert.Contains("Star3/Full", s);
		Assert.Contains("Star1/Full", s);
		Assert.DoesNotContain("Star4/Full", s);
		s = Play.Do("MainCamera.rateAppValue 4", "MainCamera.contactUs");
		Assert.Contains("[analytics] fb_mobile_rate 4 {", s);
		Assert.Contains("OpenURL mailto:contact@game-support.example?subject=", s);
		Assert.Contains("NyRZ4", s);
		// never again, whatever the engagement
		SessionTracking session = Play.Find<SessionTracking>();
		session.showInNextMenu();
		Assert.False(session.shouldBeShown());
		Assert.Contains("OpenURL market://details?id=com.example.app", Play.Do("MainCamera.rateThisApp"));
	}

	[Fact]
	public void SettingsSwitchLanguageEverywhereAndAnswerSocialButtons()
	{
		Play.ToMenu(Saved(() => LevelData.setLang("EN")));
		string s = Play.Do("SettingsPanel.show", "wait 1");
		Assert.Contains("Language: English", s);
		Assert.Contains("AppVersion: " + Application.version + "." + PlayerStatistics.GetPlayerGroup(), s);
		s = Play.Do("SettingsPanel.nextLang");
		Assert.Contains("Language: French", s);
		Assert.Contains("InviteLabel: " + T("FR", "settings.invite"), s);
		// previous wraps from the first language to the last
		s = Play.Do("SettingsPanel.previousLang", "SettingsPanel.previousLang");
		Assert.Contains("Language: Traditional Chinese", s);
		Assert.Contains("InviteLabel: " + T("ZHT", "settings.invite"), s);
		Assert.Equal("ZHT", LevelData.lang);
		// no account here: each dialog answers cancelled, the page opens in the browser
		s = Play.Do("SettingsPanel.facebookLogin", "SettingsPanel.facebookLogout", "SettingsPanel.shareApp", "SettingsPanel.appInvit", "SettingsPanel.gotToFacebookPage");
		Assert.Contains("User cancelled login", s);
		Assert.Contains("ShareLink Error: ", s);
		Assert.Contains("Invite Error: ", s);
		Assert.Contains("OpenURL https://www.facebook.com/", s);
		s = Play.Do("SettingsPanel.hide", "MainCamera.gotoWorldSelection", "wait 1", "left", "wait 1");
		Assert.Contains("WorldTitle: " + T("ZHT", "level.1"), s);
		Assert.Contains("Unlocked/Difficulty: " + T("ZHT", "world.easy"), s);
		Assert.Contains("Locked/Difficulty: " + T("ZHT", "world.medium"), s);
		Assert.Contains("SilverRow/Silver: " + T("ZHT", "world.unlock.silver").Replace("$", "1"), s);
	}

	[Fact]
	public void AudioTogglesEverySoundAndTheIcon()
	{
		Play.ToMenu();
		AudioSource music = Play.Find<SoundManager>().m_source;
		float volume = music.volume;
		string s = Play.Do("MainCamera.toggleAudio");
		Assert.Matches("images: .*AudioOff", s);
		Assert.DoesNotContain("AudioOn", Play.Screen());
		Assert.Equal(0f, music.volume);
		Assert.False(LevelData.audio_on);
		Play.Do("MainCamera.toggleAudio");
		Assert.Matches("images: .*AudioOn", Play.Screen());
		Assert.Equal(volume, music.volume);
		Assert.True(LevelData.audio_on);
	}

	[Fact]
	public void LeaderboardListsTheEndlessBestScoreAndAchievementsTheFirstMission()
	{
		AfterLevel(null, 0, 0, 3);
		Play.Do("wait 3", "MainCamera.startEndlessLevel", "wait 3", "up", "wait 0.7");
		for (int i = 0; i < 4; i++) Play.Do("LevelManager.autoPlay", "wait 0.7");
		Play.Do("wait 20", "RootManager.levelSelectionScene", "wait 3");
		Assert.True(LevelData.getBestScoreNumber() > 0);
		string s = Play.Do("MainCamera.showLeaderboardUI", "MainCamera.showAchievementUI");
		Assert.Contains("[social] leaderboard YOUR_LEADERBOARD_ID: best score " + LevelData.getBestScoreNumber(), s);
		Assert.Matches("\\[social\\] achievements: .*ACHIEVEMENT_ID_FIRST_MISSION 100%", s);
	}

	[Fact]
	public void ResetBringsProgressBackToANewPlayersButKeepsPurchasesAndLanguage()
	{
		Play.ToMenu(Saved(() => { LevelData.validateLevel(0, 0, 3); LevelData.unlockWorld(1); LevelData.addScore(9); LevelData.setNoAds(true); LevelData.setLang("DE"); LevelData.setLives(4); }));
		string s = Play.Do("MainCamera.reset", "wait 1");
		Assert.Contains("EndlessScore: 0 PTS", s);
		Assert.Contains("GoldScore: 0", s);
		Assert.Contains("SilverScore: 0%", s);
		Assert.Equal(new[] { 1, 0, 0 }, LevelData.getUnlockedWorld()[0]);
		Assert.Equal(0, LevelData.getUnlockedWorld()[1][0]);
		Assert.True(LevelData.hasNoAds());
		Assert.Equal("DE", LevelData.lang);
		Assert.Contains("LifeText: 4", s);
	}

	// the start program in a process of its own on the folder, fed the commands
	static string Run(string _path, params string[] _commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.Environment["PERSISTENT_DATA_PATH"] = _path;
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(string.Join("\n", _commands) + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	// the good door taken in each of the next rooms
	static string AutoPlay(int _rooms)
	{
		return string.Join("\n", Enumerable.Repeat("LevelManager.autoPlay\nwait 0.7", _rooms));
	}

	[Fact]
	public void ProgressStatisticsSessionAndGiftStampSurviveARestart()
	{
		Play.Start();
		string path = Play.DataPath;
		// a new player's folder, then the first run: world 0's first level at gold (three lives), then an endless game
		string first = Run(path, "wait 5", "MainCamera.gotoWorldSelection", "wait 2", "EasyCube#0.onUnlockClick", "wait 4", "LevelManager.deactivateTutorialPanel",
			"up", "wait 0.7", AutoPlay(10), "wait 8", "MainCamera.startEndlessLevel", "wait 3", "up", "wait 0.7", AutoPlay(4), "wait 20", "RootManager.levelSelectionScene", "wait 3");
		string group = Regex.Match(first, "User Group \\{Group=(\\d+)\\}").Groups[1].Value;
		int best = int.Parse(Regex.Match(first, "Highscore (\\d+) ").Groups[1].Value);
		float session = ((SessionTracking.SessionData)IOUtils.load("sessionData.dat")).totalSessionsTime;
		DateTime gift = ((DailyGiftHandler.RewardTimeStamp)IOUtils.load("reward.dat"))._timeStamp;
		Assert.NotEqual("", group);
		// second run: the same player
		string second = Run(path, "wait 5", "SettingsPanel.show", "wait 1", "SettingsPanel.hide", "MainCamera.gotoWorldSelection", "wait 1");
		Assert.DoesNotContain("User Group", second);
		Assert.Contains("AppVersion: 1.0." + group, second);
		Assert.Contains("EndlessScore: " + best + " PTS", second);
		Assert.Contains("LifeText: 3", second);
		Assert.Contains("world 0: levels 3 1 0", second);
		Assert.Equal(gift, ((DailyGiftHandler.RewardTimeStamp)IOUtils.load("reward.dat"))._timeStamp);
		// the second session (seven seconds) is added to the first's time
		Assert.InRange(((SessionTracking.SessionData)IOUtils.load("sessionData.dat")).totalSessionsTime - session, 6.5f, 7.5f);
	}

	[Fact]
	public void MenuActionsWriteTheirAnalyticsEvents()
	{
		Play.ToMenu();
		string s = Play.Do("MainCamera.buttonClicked ShareButton", "MainCamera.startEndlessLevel", "wait 1", "quit");
		Assert.Contains("[analytics] Button Clicked {Name=ShareButton}", s);
		Assert.Contains("[analytics] Level Started {Type=endless, World=0, Level=0}", s);
		Assert.Contains("[analytics] Application Quit", s);
	}
}
