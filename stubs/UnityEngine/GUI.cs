// Stands in for UnityEngine.GUI, GUIStyle, GUIStyleState and TextAnchor: nothing is drawn.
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
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
