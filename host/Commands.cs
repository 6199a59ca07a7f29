// Typed commands as the player's input, and the screen as text (what a person would see).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
	static bool quitSent, paused;

	// runs one command and returns the screen after it (or a one-line error)
	public static string Execute(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : null;
		string error = null;
		// a paused application takes no input and runs no frames until it resumes
		if (paused && !new[] { "wait", "pause", "resume", "quit", "screen" }.Contains(parts[0])) return "error: the application is paused (resume first)";
		try
		{
			switch (parts[0])
			{
				case "up": Press("Vertical", 1); break;
				case "down": Press("Vertical", -1); break;
				case "left": Press("Horizontal", -1); break;
				case "right": Press("Horizontal", 1); break;
				case "back":
					Input.SetKey(KeyCode.Escape, true);
					Engine.Step();
					Input.SetKey(KeyCode.Escape, false);
					Engine.Step();
					break;
				case "wait": if (!paused) Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "pause": paused = true; Engine.Broadcast("OnApplicationPause", true); break;
				case "resume": paused = false; Engine.Broadcast("OnApplicationPause", false); Engine.Step(); break;
				case "quit": Application.Quit(); break;
				case "screen": break;
				case "ctrl":
					Input.SetKey(KeyCode.LeftControl, true);
					try { return Execute(arg ?? ""); }
					finally { Input.SetKey(KeyCode.LeftControl, false); }
				default:
					int dot = parts[0].LastIndexOf('.');
					if (dot <= 0) return "unknown command: " + line.Trim();
					error = Click(parts[0].Substring(0, dot), parts[0].Substring(dot + 1), arg);
					if (error == null) Engine.Step();
					break;
			}
		}
		catch (Exception e)
		{
			error = e.GetType().Name + ": " + e.Message;
		}
		if (!Engine.QuitRequested) quitSent = false;
		else if (!quitSent) { quitSent = true; Engine.Broadcast("OnApplicationQuit"); }
		return error != null ? "error: " + error : Screen();
	}

	// an arrow key held for one frame
	static void Press(string axis, float value)
	{
		Input.SetAxis(axis, value);
		Engine.Step();
		Input.SetAxis(axis, 0);
		Engine.Step();
	}

	// calls OBJECT.method [argument] as a button's listener does; OBJECT#N picks the N-th object of that name
	static string Click(string name, string method, string arg)
	{
		int n = 0, hash = name.LastIndexOf('#');
		if (hash > 0) { n = int.Parse(name.Substring(hash + 1)); name = name.Substring(0, hash); }
		GameObject go = Find(name, n);
		if (go == null) return "no object " + name + (hash > 0 ? "#" + n : "");
		// a method taking the argument given (or none) first, then one whose parameter is optional
		for (int pass = 0; pass < 2; pass++)
			foreach (Component c in go.GetComponents<Component>())
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != method || ps.Length != (arg != null || pass == 1 ? 1 : 0) || arg == null && pass == 1 && !ps[0].IsOptional) continue;
					object[] args = ps.Length == 0 ? null : new[] { arg == null ? ps[0].DefaultValue : Convert(arg, ps[0].ParameterType) };
					// a failing listener is logged and the frame goes on, as in Unity
					try { m.Invoke(c, args); }
					catch (TargetInvocationException e) { Engine.LogException(c.GetType().Name + "." + method, e.InnerException); }
					return null;
				}
		return "no public method " + method + (arg != null ? "(argument)" : "()") + " on " + name;
	}

	// the n-th object of that name, active ones first
	static GameObject Find(string name, int n)
	{
		return Engine.AllGameObjects.Where(o => o && o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).ElementAtOrDefault(n);
	}

	static object Convert(string arg, Type type)
	{
		if (type == typeof(GameObject)) return Find(arg, 0);
		if (type == typeof(bool)) return arg == "1" || bool.Parse(arg);
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	// the screen as text: scene, visible panels and texts, the world in view in the menu, the room in the game
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("== " + SceneManager.GetActiveScene().name + " (t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "s)");
		List<GameObject> shown = Engine.AllGameObjects.Where(o => o && o.activeInHierarchy && Seen(o.transform)).ToList();
		List<GameObject> ui = shown.Where(o => !Under<WorldMenu>(o) && !Under<Indicator>(o) && !Under<Room>(o)).ToList();
		s.AppendLine("panels: " + string.Join(", ", ui.Select(Panel).Where(p => p != null)));
		List<GameObject> images = ui.Where(o => Panel(o) == null && o.GetComponent<Image>() is Image i && i.enabled && Alpha(i) > 0).ToList();
		s.AppendLine("images: " + string.Join(", ", images.Select(o => images.Count(x => x.name == o.name) > 1 ? o.transform.parent.name + "/" + o.name : o.name).Distinct()));
		foreach (GameObject o in ui)
		{
			Text t = o.GetComponent<Text>();
			if (t != null && t.enabled && !string.IsNullOrEmpty(t.text) && Alpha(t) > 0) s.AppendLine("  " + o.name + ": " + t.text.Replace("\n", " / "));
		}
		Indicator indicator = UnityEngine.Object.FindObjectOfType<Indicator>();
		if (indicator != null)
		{
			string dots = string.Concat(Enumerable.Range(0, indicator.transform.childCount).Select(i => indicator.transform.GetChild(i).GetComponents<CrossFadeAlpha>())
				.Select(f => f[1].graphics.Any(g => Alpha(g) > 0) ? "@" : f[0].graphics.Any(g => Alpha(g) > 0) ? "o" : ""));
			if (dots.Length > 0) s.AppendLine("indicators: " + dots);
		}
		WorldManager wm = UnityEngine.Object.FindObjectOfType<WorldManager>();
		if (wm != null && !Make.Get<bool>(wm, "firstScreen")) World(s, wm);
		CubeController cube = UnityEngine.Object.FindObjectOfType<CubeController>();
		if (cube != null && cube.getCurrentRoom() != null) Room(s, cube.getCurrentRoom());
		return s.ToString().TrimEnd();
	}

	// the world in view: its levels' states (0 locked, 1 open, 2 and 3 validated) and texts
	static void World(StringBuilder s, WorldManager wm)
	{
		int w = Make.Get<int>(wm, "currentWorld");
		List<GameObject> worlds = Make.Get<List<GameObject>>(wm, "mgo_worldGameObject");
		if (worlds == null || w < 0 || w >= worlds.Count) return;
		s.AppendLine("world " + w + ": levels " + string.Join(" ", LevelData.getUnlockedWorld()[w]) + " (0 locked, 1 open, 2 and 3 validated)");
		foreach (Text t in worlds[w].GetComponentsInChildren<Text>())
			if (!string.IsNullOrEmpty(t.text) && Alpha(t) > 0 && Seen(t.transform)) s.AppendLine("  " + t.transform.parent.name + "/" + t.name + ": " + t.text);
	}

	// the game: the room's rule, its doors and colours, the room counter, the lives
	static void Room(StringBuilder s, Room room)
	{
		s.AppendLine("room: " + room.roomText.text.Replace("\n", " / ") + (room.lieImage != null && room.lieImage.activeInHierarchy ? " (a lie)" : "")
			+ (room.mb_hasTimer ? " timer " + room.closingTimer.ToString("0.0", CultureInfo.InvariantCulture) + "/" + room.closingDuration.ToString("0.0", CultureInfo.InvariantCulture) : ""));
		s.AppendLine("doors: " + string.Join(", ", room.getDoors().Where(d => d.isActiveAndEnabled && !d.hidden).Select(d => d.getDirection() + " " + d.getTokenColor())));
		if (room.mtxt_roomLeft.gameObject.activeInHierarchy) s.AppendLine("rooms left: " + room.mtxt_roomLeft.text);
		s.AppendLine("lives: " + LevelData.getLives());
	}

	// a panel in view: a CanvasGroup (with its alpha while it fades) or a CrossFadeAlpha over visible graphics
	static string Panel(GameObject o)
	{
		CanvasGroup g = o.GetComponent<CanvasGroup>();
		if (g != null) return o.name + (g.alpha < 1 ? " (" + g.alpha.ToString("0.00", CultureInfo.InvariantCulture) + ")" : "");
		CrossFadeAlpha[] f = o.GetComponents<CrossFadeAlpha>();
		return f.Length == 1 && f[0].graphics.Any(x => x && Alpha(x) > 0) ? o.name : null;
	}

	// not hidden by a CanvasGroup at alpha 0 on the way up
	static bool Seen(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			CanvasGroup g = t.GetComponent<CanvasGroup>();
			if (g != null && g.alpha <= 0) return false;
		}
		return true;
	}

	static bool Under<T>(GameObject o) where T : Component
	{
		return o.transform.GetComponentInParent<T>() != null;
	}

	static float Alpha(Graphic g)
	{
		CanvasRenderer r = g.GetComponent<CanvasRenderer>();
		return g.color.a * (r ? r.GetAlpha() : 1f);
	}
}
