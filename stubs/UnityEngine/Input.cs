// Stands in for UnityEngine.Input (+Touch, TouchPhase, KeyCode): the host sets axes and keys between
// frames (there are no touches, the mouse stays at the origin); Engine.Step calls BeginFrame, Engine.Reset calls Clear.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, LeftControl = 306 }

	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; }
		public TouchPhase phase { get; }
		public Vector2 position { get; }
	}

	public static class Input
	{
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_pressed = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>();
		static Touch[] s_touches = new Touch[0];

		public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out float value) ? value : 0f;
		public static bool GetKey(KeyCode key) => s_held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
		public static Vector3 mousePosition { get; }
		public static int touchCount => s_touches.Length;
		public static Touch[] touches => (Touch[])s_touches.Clone();

		// host setters: each stays until changed
		public static void SetAxis(string axisName, float value) => s_axes[axisName] = value;

		// GetKey while held; GetKeyDown in the first frame after the press
		public static void SetKey(KeyCode key, bool held)
		{
			if (!held) s_held.Remove(key);
			else if (s_held.Add(key)) s_pressed.Add(key);
		}

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_pressed);
			s_pressed.Clear();
		}

		internal static void Clear()
		{
			s_axes.Clear();
			s_held.Clear();
			s_pressed.Clear();
			s_down.Clear();
		}
	}
}
