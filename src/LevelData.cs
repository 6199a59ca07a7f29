/*
 * Keeps progress in one PlayerData that data() reads from the save file on first use, or builds as
 * new progress when the file gives nothing; every other member reaches it only through data(). The
 * score, lives and settings setters save at once, while unlockLevel, lockLevel, validateLevel and
 * the lang setter change memory only, until the next save. Level definitions are built anew on
 * each call from the World classes with a Randomizer, and their shape sets the size of a new
 * worldsUnlock. The unlock checks compare the silver and gold counts with what the next locked
 * world needs.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDesign;

/// <summary>
/// The player's progress (kept in a PlayerData), the level definitions and the settings that scenes share.
/// worldsUnlock[world][level]: 0 locked, 1 unlocked, 2 finished with a continue (silver), 3 finished without (gold).
/// </summary>
public static class LevelData
{
	// shared between scenes
	public static LevelType lt_levelType = LevelType.story;
	public static int si_selectedWorld = -1;
	public static int si_selectedLevel = 0;
	public static int si_currentRoom = 0;
	public static int si_finishedLevel = -1;
	public static int si_finishedLevel_complete = 3;
	public static bool audio_on = true;
	public static bool colorBlind_on = false;
	/// <summary>
	/// Set only by load; while false, the next data() call reads the file, so setting it back to
	/// false makes the next access reload it and drop unsaved changes.
	/// </summary>
	public static bool loaded = false;

	private static string fileName = "playerData.dat";
	/// <summary>
	/// Null until load runs, which is why members read it through data() and not directly.
	/// </summary>
	private static PlayerData playerData;

	// background camera, fog background image, fog sprite and cube colours come from one colour by world (endless: by level + 1)
	private static Color[] worldColors = {
		new Color(0.20f, 0.60f, 0.86f),
		new Color(0.91f, 0.30f, 0.24f),
		new Color(0.18f, 0.70f, 0.44f),
		new Color(0.95f, 0.61f, 0.07f),
		new Color(0.61f, 0.35f, 0.71f),
		new Color(0.10f, 0.64f, 0.56f),
		new Color(0.83f, 0.33f, 0.00f),
		new Color(0.17f, 0.24f, 0.31f),
		new Color(0.75f, 0.22f, 0.17f),
		new Color(0.45f, 0.27f, 0.62f),
		new Color(0.20f, 0.29f, 0.37f)
	};

	/// <summary>
	/// Reading goes through data(), so it can load the file; the setter does not save, setLang
	/// does.
	/// </summary>
	public static string lang {
		get { return data().lang; }
		set { data().lang = value; }
	}

	private static PlayerData data() {
		if (!loaded) {
			load();
		}
		return playerData;
	}

	//============================================================================
	// Levels
	//============================================================================
	public static List<List<LevelDef>> getLevelsDef() {
		// A new Randomizer each call, so each call builds new level contents.
		return getLevelsDef(new Randomizer());
	}

	/// <summary>
	/// Ten worlds of three levels. This shape sizes worldsUnlock only when newProgress runs, that
	/// is for a new player or a reset; loaded progress keeps the size it was saved with.
	/// </summary>
	public static List<List<LevelDef>> getLevelsDef(Randomizer _randomizer) {
		return new List<List<LevelDef>> {
			new List<LevelDef> {
				new LevelDef(WorldDir.level0_roomCount, WorldDir.level0(_randomizer)),
				new LevelDef(WorldDir.level0_roomCount, WorldDir.level0(_randomizer)),
				new LevelDef(WorldDir.level0_roomCount, WorldDir.level0(_randomizer)) },
			new List<LevelDef> {
				new LevelDef(WorldNot.level0_roomCount, WorldNot.level0(_randomizer)),
				new LevelDef(WorldNot.level1_roomCount, WorldNot.level1(_randomizer)),
				new LevelDef(WorldNot.level2_roomCount, WorldNot.level2(_randomizer)) },
			new List<LevelDef> {
				new LevelDef(WorldNothing.level0_roomCount, WorldNothing.level0(_randomizer)),
				new LevelDef(WorldNothing.level1_roomCount, WorldNothing.level1(_randomizer)),
				new LevelDef(WorldNothing.level2_roomCount, WorldNothing.level2(_randomizer)) },
			new List<LevelDef> {
				new LevelDef(WorldColor.level0_roomCount, WorldColor.level0(_randomizer)),
				new LevelDef(WorldColor.level1_roomCount, WorldColor.level1(_randomizer)),
				new LevelDef(WorldColor.level2_roomCount, WorldColor.level2(_randomizer)) },
			new List<LevelDef> {
				new LevelDef(WorldLogic.level0_roomCount, WorldLogic.level0(_randomizer)),
				new LevelDef(WorldLogic.level1_roomCount, WorldLogic.level1(_randomizer)),
				new LevelDef(WorldLogic.level2_roomCount, WorldLogic.level2(_randomizer)) },
			new List<LevelDef> {
				new LevelDef(WorldColorToken.level0_roomCount, WorldColorToken.level0(_randomizer)),
				new LevelDef(WorldColorToken.level1_roomCount, WorldColorToken.level1(_randomizer)),
				new LevelDef(WorldColorToken.level2_roomCount, WorldColorToken.level2(_randomizer)) },
			new List<LevelDef> {
				new LevelDef(WorldImpossible.level0_roomCount, WorldImpossible.level0(_randomizer)),
				new LevelDef(WorldImpossible.level1_roomCount, WorldImpossible.level1(_randomizer)),
				new LevelDef(WorldImpossible.level2_roomCount, WorldImpossible.level2(_randomizer)) },
			new List<LevelDef> {
				new LevelDef(WorldMissingDoor.level0_roomCount, WorldMissingDoor.level0(_randomizer)),
				new LevelDef(WorldMissingDoor.level1_roomCount, WorldMissingDoor.level1(_randomizer)),
				new LevelDef(WorldMissingDoor.level2_roomCount, WorldMissingDoor.level2(_randomizer)) },
			new List<LevelDef> {
				new LevelDef(WorldThen.level0_roomCount, WorldThen.level0(_randomizer)),
				new LevelDef(WorldThen.level1_roomCount, WorldThen.level1(_randomizer)),
				new LevelDef(WorldThen.level2_roomCount, WorldThen.level2(_randomizer)) },
			new List<LevelDef> {
				new LevelDef(WorldLiar.level0_roomCount, WorldLiar.level0(_randomizer)),
				new LevelDef(WorldLiar.level1_roomCount, WorldLiar.level1(_randomizer)),
				new LevelDef(WorldLiar.level2_roomCount, WorldLiar.level2(_randomizer)) }
		};
	}

	/// <summary>
	/// One world of ten levels, and no overload builds it with a default Randomizer.
	/// </summary>
	public static List<List<LevelDef>> getEndlessLevelsDef(Randomizer _randomizer) {
		return new List<List<LevelDef>> {
			new List<LevelDef> {
				new LevelDef(WorldEndless.level0_roomCount, WorldEndless.level0(_randomizer)),
				new LevelDef(WorldEndless.level1_roomCount, WorldEndless.level1(_randomizer)),
				new LevelDef(WorldEndless.level2_roomCount, WorldEndless.level2(_randomizer)),
				new LevelDef(WorldEndless.level3_roomCount, WorldEndless.level3(_randomizer)),
				new LevelDef(WorldEndless.level4_roomCount, WorldEndless.level4(_randomizer)),
				new LevelDef(WorldEndless.level5_roomCount, WorldEndless.level5(_randomizer)),
				new LevelDef(WorldEndless.level6_roomCount, WorldEndless.level6(_randomizer)),
				new LevelDef(WorldEndless.level7_roomCount, WorldEndless.level7(_randomizer)),
				new LevelDef(WorldEndless.level8_roomCount, WorldEndless.level8(_randomizer)),
				new LevelDef(WorldEndless.level9_roomCount, WorldEndless.level9(_randomizer)) }
		};
	}

	/// <summary>
	/// worldColors has 11 entries, so _level must be 0 to 10, or the index throws. The four colours
	/// are the base, 30% towards white, the base at half alpha and halfway to black: world 0 (0.20,
	/// 0.60, 0.86) gives (0.44, 0.72, 0.902) and (0.10, 0.30, 0.43).
	/// </summary>
	public static Color[] getLevelColors(int _level) {
		Color color = worldColors[_level];
		return new Color[] {
			color,
			Color.Lerp(color, Color.white, 0.3f),
			new Color(color.r, color.g, color.b, 0.5f),
			Color.Lerp(color, Color.black, 0.5f)
		};
	}

	//============================================================================
	// Progress
	//============================================================================
	public static int[][] getUnlockedWorld() {
		// The live arrays, not a copy: a caller's change is progress, written at the next save.
		return data().worldsUnlock;
	}

	/// <summary>
	/// Only a locked level changes, so a silver or gold level keeps its state.
	/// </summary>
	public static void unlockLevel(int _world, int _level) {
		if (data().worldsUnlock[_world][_level] == 0) {
			data().worldsUnlock[_world][_level] = 1;
		}
	}

	/// <summary>
	/// Sets 0 even on a finished level, lowering the counts below.
	/// </summary>
	public static void lockLevel(int _world, int _level) {
		data().worldsUnlock[_world][_level] = 0;
	}

	public static void validateLevel(int _world, int _level, int _complete) {
		// Writes _complete as given, so finishing a gold level again with 2 turns it silver.
		data().worldsUnlock[_world][_level] = _complete;
	}

	public static void unlockWorld(int _world) {
		unlockLevel(_world, 0);
	}

	/// <summary>
	/// countLevels counts states at or above the minimum, so gold counts 3 only while silver counts
	/// 2 and 3 (a gold level is also a silver one); with states {3, 2, 1} gold is 1, silver 2 and
	/// allLevelsCount 3, every slot.
	/// </summary>
	public static int levelsGold() {
		return countLevels(3);
	}

	public static int levelsSilver() {
		return countLevels(2);
	}

	public static int levelsDone() {
		return countLevels(2);
	}

	public static int allLevelsCount() {
		return countLevels(0);
	}

	private static int countLevels(int _minState) {
		int count = 0;
		foreach (int[] world in data().worldsUnlock) {
			foreach (int state in world) {
				if (state >= _minState) {
					count++;
				}
			}
		}
		return count;
	}

	// levels needed to unlock a world: both grow with the world, the first world needs none
	public static int getSilverToUnlock(int _world) {
		// World 1 needs 1 silver, world 2 needs 3 silver and 1 gold, world 3 needs 5 silver and 2
		// gold.
		return _world > 0 ? 2 * _world - 1 : 0;
	}

	public static int getGoldToUnlock(int _world) {
		return _world > 1 ? _world - 1 : 0;
	}

	public static int getUnlockedLevelNeededByWorld(int _world) {
		return getSilverToUnlock(_world);
	}

	/// <summary>
	/// True while either count falls short; it does not look at whether the world is already open.
	/// </summary>
	public static bool remainingLevelToUnlock(int _world) {
		return levelsSilver() < getSilverToUnlock(_world) || levelsGold() < getGoldToUnlock(_world);
	}

	/// <summary>
	/// Gives worldsUnlock.Length when every world is open.
	/// </summary>
	public static int getNextWorldUnlockable() {
		return firstLockedWorld(0);
	}

	private static int firstLockedWorld(int _from) {
		int world = _from;
		// A world counts as open when its first level is not 0; the scan stops at the first closed
		// one.
		while (world < data().worldsUnlock.Length && data().worldsUnlock[world][0] > 0) {
			world++;
		}
		return world;
	}

	/// <summary>
	/// -1 when the current counts open nothing.
	/// </summary>
	public static int worldUnlockedBy(int _world) {
		return worldUnlockedWith(_world, levelsSilver(), levelsGold());
	}

	public static bool willUnlockWorld(int _world, int _level, int _complete) {
		int state = data().worldsUnlock[_world][_level];
		// Predicts the counts once this level gets _complete: any level below 2 adds a silver, a 3
		// on a level not yet gold adds a gold. With 2 silver and no gold, finishing a new level of
		// world 1 with 2 gives 3 silver and 0 gold, short of world 2; with 3 it gives 1 gold and
		// world 2 opens, if it is the first locked one.
		int silver = levelsSilver() + (state < 2 ? 1 : 0);
		int gold = levelsGold() + (_complete == 3 && state < 3 ? 1 : 0);
		return worldUnlockedWith(_world, silver, gold) >= 0;
	}

	// the first locked world after _world if these counts unlock it, else -1
	private static int worldUnlockedWith(int _world, int _silver, int _gold) {
		// Only the first locked world after _world is tried; a later world is never returned even
		// if the counts would open it.
		int world = firstLockedWorld(_world + 1);
		if (world < data().worldsUnlock.Length && _silver >= getSilverToUnlock(world) && _gold >= getGoldToUnlock(world)) {
			return world;
		}
		return -1;
	}

	public static bool willUnlockLevel(int _world, int _level) {
		int[] levels = data().worldsUnlock[_world];
		// False for the last level of a world and for a next level already open.
		return _level + 1 < levels.Length && levels[_level + 1] == 0;
	}

	public static bool atLeastOnelevelDoneByWorld() {
		foreach (int[] world in data().worldsUnlock) {
			// A world counts when one of its levels is silver or gold; with no worlds the result
			// is true.
			if (!System.Array.Exists(world, state => state >= 2)) {
				return false;
			}
		}
		return true;
	}

	public static bool normalLevelsDoneGold() {
		return levelsDoneGold(0);
	}

	public static bool hardLevelsDoneGold() {
		return levelsDoneGold(1);
	}

	public static bool extremeLevelsDoneGold() {
		return levelsDoneGold(2);
	}

	private static bool levelsDoneGold(int _level) {
		foreach (int[] world in data().worldsUnlock) {
			// _level is a position within every world; a world with fewer levels is skipped.
			if (_level < world.Length && world[_level] < 3) {
				return false;
			}
		}
		return true;
	}

	//============================================================================
	// Score, lives and settings
	//============================================================================
	public static void addScore(int _score) {
		// Every score is kept, and the file is written each time.
		data().highscore.Add(_score);
		save();
	}

	public static int getBestScoreNumber() {
		// Starting at 0 makes an empty list give 0, and negative scores never win.
		int best = 0;
		foreach (int score in data().highscore) {
			best = score > best ? score : best;
		}
		return best;
	}

	public static string getBestScore() {
		return getBestScoreNumber().ToString();
	}

	public static int getLives() {
		return data().lifes;
	}

	public static void setLives(int _lives) {
		data().lifes = _lives;
		save();
	}

	public static bool hasNoAds() {
		return data().noads;
	}

	public static void setNoAds(bool _noAds) {
		data().noads = _noAds;
		save();
	}

	public static bool hasTutorialHidden() {
		return data().hideTutorial;
	}

	public static void setHideTutorial(bool _hide) {
		data().hideTutorial = _hide;
		save();
	}

	public static bool hasDiedAtLeastOnce() {
		return data().deadAtLeastOnce;
	}

	public static void hasDied() {
		data().deadAtLeastOnce = true;
		save();
	}

	public static void setLang(string _lang) {
		lang = _lang;
		save();
	}

	//============================================================================
	// Save
	//============================================================================
	public static void save() {
		// Goes through data(), so saving before any read writes the loaded or new progress.
		IOUtils.save(fileName, data());
	}

	public static void load() {
		// Does not check the loaded flag, so a direct call rereads the file and replaces what is
		// in memory.
		playerData = (PlayerData)IOUtils.load(fileName);
		if (playerData == null) {
			// New progress is kept in memory only until a save.
			playerData = new PlayerData();
			newProgress(playerData);
		}
		loaded = true;
	}

	// progress and best score back to a new player's, purchases and language stay
	public static void resetScore() {
		// Lives, the tutorial and died flags also stay, since newProgress replaces only
		// worldsUnlock and highscore.
		newProgress(data());
		save();
	}

	private static void newProgress(PlayerData _data) {
		// Builds every level only to read the counts.
		List<List<LevelDef>> worlds = getLevelsDef();
		_data.worldsUnlock = new int[worlds.Count][];
		for (int i = 0; i < worlds.Count; i++) {
			_data.worldsUnlock[i] = new int[worlds[i].Count];
		}
		// Only the first level of the first world starts open.
		_data.worldsUnlock[0][0] = 1;
		_data.highscore = new List<int>();
	}
}
