// Stands in for Unity's engine core basics: Debug (the log on standard output), Time, ScriptableObject and the
// attributes the scripts carry.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		/// <summary>
		/// Errors share standard output, marked only by this prefix.
		/// </summary>
		public static void LogError(object message) { Write("Error: " + (message ?? "Null")); }

		static void Write(object message)
		{
			Console.Out.WriteLine(message ?? "Null");
			Console.Out.Flush();
		}
	}

	public static class Time
	{
		internal static float s_deltaTime, s_time, s_unscaledTime;
		internal static bool s_inFixedStep;
		static float s_timeScale = 1f;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
		public static float unscaledTime { get { return s_unscaledTime; } }
		/// <summary>
		/// Read-only here; Unity lets scripts set fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
	}

	public class ScriptableObject : Object { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
