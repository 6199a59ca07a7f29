using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start as a person runs it, for the tests: a new player in a folder of its own, the host's
// scenes, typed commands; what the game prints (logs, analytics, screens) is kept to read back.
public static class Play
{
	public static string DataPath { get; private set; }
	static StringWriter s_out;

	// a new player (or the one saved in _dataPath) starting the game at the splash screen
	public static string Start(string _dataPath = null)
	{
		DataPath = _dataPath ?? Path.Combine(Path.GetTempPath(), "cube-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
		s_out = new StringWriter();
		Console.SetOut(s_out);
		Engine.Reset();
		Social.scores.Clear();
		Social.achievements.Clear();
		Social.user.authenticated = false;
		// what a new process of the game would hold
		LevelData.loaded = false;
		LevelData.lt_levelType = LevelType.story;
		LevelData.si_selectedWorld = -1;
		LevelData.si_selectedLevel = 0;
		LevelData.si_currentRoom = 0;
		LevelData.si_finishedLevel = -1;
		LevelData.si_finishedLevel_complete = 3;
		LevelData.audio_on = true;
		LevelData.colorBlind_on = false;
		Clear(typeof(Commands), "paused", "quitSent");
		Clear(typeof(Purchaser), "m_StoreController", "m_StoreExtensionProvider");
		Clear(typeof(i18n), "m_pack");
		Program.RegisterScenes();
		SceneManager.LoadScene(0);
		Engine.Step();
		return Commands.Screen();
	}

	// a static field back to its default, as a new process of the game has it
	static void Clear(Type _type, params string[] _fields)
	{
		foreach (string field in _fields)
		{
			System.Reflection.FieldInfo f = _type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}
	}

	// the game started and waited into the home screen of the menu
	public static string ToMenu(string _dataPath = null)
	{
		Start(_dataPath);
		return Do("wait 5");
	}

	// runs the commands; gives everything printed meanwhile, the screen after each command included
	public static string Do(params string[] _commands)
	{
		int from = s_out.GetStringBuilder().Length;
		foreach (string c in _commands)
			s_out.WriteLine(Commands.Execute(c));
		return s_out.ToString().Substring(from);
	}

	// the screen now
	public static string Screen()
	{
		return Commands.Screen();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}
}
