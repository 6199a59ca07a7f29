// The start: registers the three scenes, loads scene 0 as the engine would, then runs typed commands
// (one a line, see Commands) until a quit or the end of the input, printing the screen after each.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void RegisterScenes()
	{
		Engine.RegisterScene(0, "Splash", SplashScene.Build);
		Engine.RegisterScene(1, "Menu", MenuScene.Build);
		Engine.RegisterScene(2, "Game", GameScene.Build);
	}

	public static void Main()
	{
		RegisterScenes();
		SceneManager.LoadScene(0);
		Engine.Step();
		Console.WriteLine(Commands.Screen());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0) Console.WriteLine(Commands.Execute(line));
		}
		// the end of the input closes the game as quit does
		if (!Engine.QuitRequested) Commands.Execute("quit");
	}
}
