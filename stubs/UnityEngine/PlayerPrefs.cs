// Stands in for UnityEngine.PlayerPrefs: kept in "playerprefs.txt" (key TAB value a line) in
// Application.persistentDataPath, written on each set and reloaded when that folder changes.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Only int values are stored, unlike Unity's PlayerPrefs, which also stores floats and
		/// strings.
		/// </summary>
		static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();
		static string s_folder;

		public static int GetInt(string key, int defaultValue)
		{
			return Load().TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Load()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> p in s_ints) lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(Path.Combine(s_folder, "playerprefs.txt"), lines);
		}

		static Dictionary<string, int> Load()
		{
			string folder = Application.persistentDataPath;
			if (folder == s_folder) return s_ints;
			s_folder = folder;
			s_ints.Clear();
			string file = Path.Combine(folder, "playerprefs.txt");
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int tab = line.LastIndexOf('\t');
					if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int value)) s_ints[line.Substring(0, tab)] = value;
				}
			return s_ints;
		}
	}
}
