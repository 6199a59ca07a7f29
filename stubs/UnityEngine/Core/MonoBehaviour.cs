// Stands in for Unity's engine core: MonoBehaviour with its coroutines and the yield instructions they wait on.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null)
				m = Engine.FindMethod(GetType(), methodName, 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.m_routine == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_name == methodName); }
	}

	/// <summary>
	/// Unity's Coroutine exposes nothing. This one also holds the engine's bookkeeping: the owner,
	/// the name it was started by, the stack of nested routines, and what the last yield waits on.
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_name;
		internal readonly System.Collections.Generic.Stack<IEnumerator> m_stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object m_wait;      // what the last yield waits on
		internal int m_yieldFrame;   // frame of that yield
		internal float m_resumeTime; // for WaitForSeconds
		internal bool m_done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}
