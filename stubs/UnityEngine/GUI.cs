// Stands in for UnityEngine.GUI, GUIStyle, GUIStyleState and TextAnchor: nothing is drawn, GUI.Label
// records the label's text in GUI.labels, which the host reads and clears.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0 }

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public static class GUI
	{
		// host: the labels drawn since the host last cleared it
		public static readonly List<string> labels = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
	}
}
