// Stands in for Unity's engine core: the player loop (frames, life cycle messages, coroutines, destruction, scene
// loads). Engine itself is not Unity API: it is the host's side of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<Object> s_objects = new List<Object>();                 // objects and components, creation order
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>(); // order added
		static readonly List<Object> s_toDestroy = new List<Object>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<int, (string name, Action build)> s_scenes = new Dictionary<int, (string, Action)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int s_pendingScene = -1;
		static int s_loading; // while a scene is built, Awake and OnEnable wait until it is complete, as in a scene load
		static float s_fixedTime;
		internal static string s_sceneName = "";

		public static bool QuitRequested { get; internal set; }
		public static int FrameCount { get; private set; }
		public static IEnumerable<GameObject> AllGameObjects { get { return s_objects.FindAll(o => o is GameObject && !o.m_destroyed).ConvertAll(o => (GameObject)o); } }

		public static void RegisterScene(int buildIndex, string name, Action build) { s_scenes[buildIndex] = (name, build); }

		public static void Reset()
		{
			foreach (Object o in s_objects)
				o.m_destroyed = true;
			s_objects.Clear();
			s_behaviours.Clear();
			s_toDestroy.Clear();
			s_coroutines.Clear();
			Physics.Reset();
			s_pendingScene = -1;
			s_sceneName = "";
			Time.s_time = Time.s_unscaledTime = Time.s_deltaTime = s_fixedTime = 0f;
			Time.timeScale = 1f;
			FrameCount = 0;
			Input.Clear();
			QuitRequested = false;
		}

		/// <summary>
		/// Time advances by the given delta, not the wall clock; scaled time gets delta times
		/// timeScale, e.g. 1/30 s at timeScale 0.5 adds 1/60 s, while unscaled time adds the full
		/// 1/30 s.
		/// </summary>
		public static void Step(float deltaTime = 1f / 30f)
		{
			FrameCount++;
			Input.BeginFrame();
			Time.s_deltaTime = deltaTime * Time.timeScale;
			Time.s_time += Time.s_deltaTime;
			Time.s_unscaledTime += deltaTime;
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (!b.m_destroyed && !b.m_started && b.isActiveAndEnabled)
				{
					b.m_started = true;
					Send(b, "Start");
				}
			// Fixed steps of fixedDeltaTime catch up with the scaled time, as Unity's do.
			s_fixedTime += Time.s_deltaTime;
			Time.s_inFixedStep = true;
			// Unlike Unity, which caps a frame's time with Time.maximumDeltaTime, nothing limits
			// the catch-up: a 1 s step at timeScale 1 runs 50 fixed steps of 0.02 s, and the 1e-5
			// slack keeps float drift from dropping the last one.
			while (s_fixedTime >= Time.fixedDeltaTime - 1e-5f)
			{
				s_fixedTime -= Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.s_inFixedStep = false;
			Call("Update");
			RunCoroutines(false);
			Call("LateUpdate");
			// OnGUI is sent once per frame with no event, whereas Unity calls it several times per
			// frame, once for each GUI event such as layout and repaint.
			Call("OnGUI");
			RunCoroutines(true);
			for (int guard = 0; s_toDestroy.Count > 0 && guard < 10; guard++)
			{
				Object[] batch = s_toDestroy.ToArray();
				s_toDestroy.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			Compact();
			if (s_pendingScene >= 0)
				LoadPending();
		}

		public static void Run(float seconds, float frameDelta = 1f / 30f)
		{
			for (int i = (int)Math.Ceiling(seconds / frameDelta - 1e-4); i > 0; i--)
				Step(frameDelta);
		}

		// application messages reach every behaviour of an active object, disabled ones too, as in Unity
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.gameObject.activeInHierarchy)
					Send(b, message, args);
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled)
					Send(b, message);
		}

		// Messages are found by name, private ones too, up the class hierarchy; a failing one is logged and the frame goes on.
		internal static void Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), message, args.Length) ?? (args.Length > 0 ? FindMethod(b.GetType(), message, 0) : null);
			if (m == null)
				return;
			try
			{
				// The returned value is dropped, so a Start or other message written as an
				// IEnumerator never runs its body here, where Unity runs an IEnumerator Start as a
				// coroutine.
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
			}
			catch (Exception e)
			{
				LogException(b.GetType().Name + "." + message, e);
			}
		}

		internal static void LogException(string where, Exception e)
		{
			string trace = e.StackTrace?.Split('\n')[0].Trim();
			Debug.LogError("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + (trace != null ? " (" + trace + ")" : ""));
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			if (s_methods.TryGetValue((type, name, parameterCount), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameterCount)
					{
						found = m;
						break;
					}
			return s_methods[(type, name, parameterCount)] = found;
		}

		// Live objects and components on active objects, in creation order (FindObjectsOfType, FindWithTag).
		internal static IEnumerable<T> LiveObjects<T>() where T : Object
		{
			foreach (Object o in s_objects.ToArray())
				if (o is T t && !o.m_destroyed && (o as GameObject ?? ((Component)o).m_gameObject).activeInHierarchy)
					yield return t;
		}

		// ---- life cycle ----

		internal static void Register(Component c)
		{
			s_objects.Add(c);
			if (c is MonoBehaviour b)
				s_behaviours.Add(b);
		}

		// Awake (once) and OnEnable for a component whose object is active in the hierarchy.
		internal static void Wake(Component c)
		{
			if (s_loading > 0 || !(c is Behaviour b) || b.m_destroyed)
				return;
			if (!b.m_awake)
			{
				b.m_awake = true;
				if (b is MonoBehaviour m)
					Send(m, "Awake");
			}
			if (b.m_enabled && !b.m_enableSent && !b.m_destroyed && b.m_gameObject.activeInHierarchy)
				SetEnabledState(b, true);
		}

		internal static void SetEnabledState(Behaviour b, bool on)
		{
			if (b.m_enableSent == on)
				return;
			b.m_enableSent = on;
			if (b is MonoBehaviour m)
				Send(m, on ? "OnEnable" : "OnDisable");
		}

		internal static void ActivityChanged(GameObject go, bool wasActive)
		{
			if (go.activeInHierarchy == wasActive)
				return;
			if (wasActive)
				Deactivate(go);
			else
				Activate(go);
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (go.activeInHierarchy)
					Wake(c);
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf && go.activeInHierarchy)
					Activate(child.m_gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is Behaviour b)
				{
					SetEnabledState(b, false);
					if (b is MonoBehaviour m)
						StopCoroutines(m, null);
				}
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf)
					Deactivate(child.m_gameObject);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object o)
		{
			if (o && !s_toDestroy.Exists(x => ReferenceEquals(x, o)))
				s_toDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (!o)
				return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy)
					Deactivate(go);
				DestroyTree(go);
				go.m_transform.m_parent?.m_children.RemoveAll(t => ReferenceEquals(t, go.m_transform));
			}
			else if (o is Transform)
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				DestroyComponent(c);
				c.m_gameObject.m_components.RemoveAll(x => ReferenceEquals(x, c));
			}
			else
				o.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				DestroyComponent(c);
			foreach (Transform child in go.m_transform.m_children.ToArray())
				DestroyTree(child.m_gameObject);
			go.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b)
			{
				if (b.m_gameObject.activeInHierarchy)
					SetEnabledState(b, false);
				if (b is MonoBehaviour m)
				{
					StopCoroutines(m, null);
					if (b.m_awake)
						Send(m, "OnDestroy");
				}
			}
			c.m_destroyed = true;
		}

		static void Compact()
		{
			s_objects.RemoveAll(o => o.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		// ---- scenes ----

		internal static void RequestScene(int buildIndex) { s_pendingScene = buildIndex; }

		static void LoadPending()
		{
			int index = s_pendingScene;
			s_pendingScene = -1;
			if (!s_scenes.TryGetValue(index, out var scene))
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not registered.");
				return;
			}
			foreach (Object o in s_objects.ToArray())
				if (o is GameObject go && !go.m_destroyed && ReferenceEquals(go.m_transform.m_parent, null) && !go.m_dontDestroy)
					DestroyNow(go);
			Compact();
			s_sceneName = scene.name;
			s_loading++;
			try
			{
				scene.build();
			}
			catch (Exception e)
			{
				LogException("scene " + scene.name, e);
			}
			finally
			{
				s_loading--;
			}
			foreach (Object o in s_objects.ToArray())
				if (o is Component c && c.m_gameObject.activeInHierarchy)
					Wake(c);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = owner, m_routine = routine, m_name = name };
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_coroutines)
				if (ReferenceEquals(c.m_owner, owner) && (which == null || which(c)))
					c.m_done = true;
		}

		// Runs the coroutine up to its next yield; a yielded enumerator runs nested within it.
		static void Advance(Coroutine c)
		{
			try
			{
				while (!c.m_done && c.m_stack.Count > 0)
				{
					IEnumerator top = c.m_stack.Peek();
					if (!top.MoveNext())
					{
						c.m_stack.Pop();
						continue;
					}
					object y = top.Current;
					if (y is IEnumerator nested && !(y is CustomYieldInstruction))
					{
						c.m_stack.Push(nested);
						continue;
					}
					c.m_wait = y;
					c.m_yieldFrame = FrameCount;
					if (y is WaitForSeconds w)
						c.m_resumeTime = Time.time + w.m_seconds;
					return;
				}
			}
			catch (Exception e)
			{
				LogException(c.m_owner.GetType().Name + " coroutine", e);
			}
			c.m_done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (!c.m_owner)
					c.m_done = true;
				if (c.m_done)
					continue;
				bool ready;
				try
				{
					ready = endOfFrame ? c.m_wait is WaitForEndOfFrame : !(c.m_wait is WaitForEndOfFrame) && c.m_yieldFrame < FrameCount
						&& (c.m_wait is WaitForSeconds ? Time.time >= c.m_resumeTime
						: c.m_wait is CustomYieldInstruction cy ? !cy.keepWaiting
						: !(c.m_wait is Coroutine other) || other.m_done);
				}
				catch (Exception e)
				{
					LogException(c.m_owner.GetType().Name + " coroutine", e);
					c.m_done = true;
					continue;
				}
				if (ready)
					Advance(c);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}
	}
}
