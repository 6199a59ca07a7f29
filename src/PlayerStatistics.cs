/*
 * Keeps per-player counters of game overs, continues, interstitials and retries, plus a random
 * group number, saved to playerStats.dat. Story counts live in lists indexed by world, then level,
 * grown on demand by addCountToLevel, while endless mode keeps single totals. Each add method
 * writes the whole record to disk straight away. load must run before any other member, since they
 * all use the static player.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerStatistics {

	/// <summary>
	/// Serializable so IOUtils can store it; the nested List&lt;List&lt;int&gt;&gt; passes the
	/// loader's collection check.
	/// </summary>
	[Serializable]
	public class Player{
		public List<List<int>> storyGameOver = new List<List<int>>();
		public int endlessGameOver = 0;

		public List<List<int>> storyContinue = new List<List<int>>();

		public List<List<int>> storyInterstitial = new List<List<int>>();
		public int endlessInterstitial = 0;

		public List<List<int>> storyRetry = new List<List<int>>();
		public int endlessRetry = 0;

		public int levelStarted = 0;
		public int playerGroup = 0;
	}

	private static string filename = "playerStats.dat";
	private static Player player;

	//return true if existing game was not found.
	public static bool load(){	
			// Returns true when no readable save exists, after creating a new record that is not
			// written until the next save.
			player = (Player)IOUtils.load(filename);
			if (player == null) {
				player = new Player ();
				// Random.Range with int bounds excludes the upper one, so the group is 0 to 999
				// and stays fixed once saved.
				player.playerGroup = UnityEngine.Random.Range (0, 1000);
				return true;
			}
			return false;
	}



	public static void save(){
		IOUtils.save (filename, player);
	}

	public static int GetPlayerGroup(){
		return player.playerGroup;
	}

	public static int GetLevelGameOver(LevelType _type, int _world, int _level){
		int count = 0;
		switch (_type) {
		case LevelType.story:
			// Worlds or levels never counted read as 0 rather than throwing.
			if (player.storyGameOver.Count > _world) {
				if (player.storyGameOver[_world].Count>_level) {
					count = player.storyGameOver [_world] [_level];
				}
			}
			break;
		case LevelType.endless:
			count = player.endlessGameOver;
			break;
		}
		return count;
	}

	public static int GetLevelInterstitial(LevelType _type, int _world, int _level){
		int count = 0;
		switch (_type) {
		case LevelType.story:
			if (player.storyInterstitial.Count > _world) {
				if (player.storyInterstitial[_world].Count>_level) {
					count = player.storyInterstitial [_world] [_level];
				}
			}
			break;
		case LevelType.endless:
			count = player.endlessInterstitial;
			break;
		}
		return count;
	}

	public static int GetLevelRetry(LevelType _type, int _world, int _level){
		int count = 0;
		switch (_type) {
		case LevelType.story:
			if (player.storyRetry.Count > _world) {
				if (player.storyRetry[_world].Count>_level) {
					count = player.storyRetry [_world] [_level];
				}
			}
			break;
		case LevelType.endless:
			count = player.endlessRetry;
			break;
		}
		return count;
	}

	public static int GetLevelContinue(int _world, int _level){
		int count = 0;
		if (player.storyContinue.Count > _world) {
			if (player.storyContinue[_world].Count>_level) {
				count = player.storyContinue [_world] [_level];
			}
		}
		return count;
	}

	public static void addRetry(LevelType _type,int _world, int _level){
		switch (_type) {
		case LevelType.story:
			addCountToLevel (_world, _level, player.storyRetry);
			break;
		case LevelType.endless:
			player.endlessRetry++;
			break;
		}
		save ();
	}

	public static void addGameOver(LevelType _type, int _world, int _level){
		switch (_type) {
		case LevelType.story:
			addCountToLevel (_world, _level, player.storyGameOver);
			break;
		case LevelType.endless:
			player.endlessGameOver++;
			break;
		}
		save ();
	}

	/// <summary>
	/// Endless continues are not counted, but the record is still saved.
	/// </summary>
	public static void addContinue(LevelType _type, int _world, int _level){
		switch (_type) {
		case LevelType.story:
			addCountToLevel (_world, _level, player.storyContinue);
			break;
		case LevelType.endless:
			break;
		}
		save ();
	}

	public static void addInterstitial(LevelType _type, int _world, int _level){
		switch (_type) {
		case LevelType.story:
			addCountToLevel (_world, _level, player.storyInterstitial);
			break;
		case LevelType.endless:
			player.endlessInterstitial++;
			break;
		}
		save ();
	}

	/// <summary>
	/// Pads missing worlds with empty lists and missing levels with zeros before incrementing: on
	/// an empty list, world 2 and level 3 add three world lists, fill world 2 with four zeros and
	/// set its index 3 to 1.
	/// </summary>
	public static void addCountToLevel(int _world, int _level, List<List<int>> _list){
		while (_list.Count <= _world) {
			_list.Add (new List<int>());
		}

		while (_list [_world].Count <= _level) {
			_list [_world].Add (0);
		}
		_list[_world][_level] = _list[_world][_level]  + 1;
	}
}
