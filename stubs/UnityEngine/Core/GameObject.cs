// Stands in for Unity's engine core: GameObject (components in the order added, activity through the parents, tags).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroy;
		internal Transform m_transform;
		string m_tag = "Untagged";

		public GameObject(string name) : this(name, Type.EmptyTypes) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			m_transform.m_gameObject = this;
			Engine.s_objects.Add(this);
			m_components.Add(m_transform);
			Engine.Register(m_transform);
			foreach (Type t in components)
				if (t != typeof(Transform) && t != typeof(RectTransform))
					AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is kept as the tag in this stub, whereas Unity throws when a tag that the
		/// project does not define is set.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf)
						return false;
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_activeSelf || m_destroyed)
				return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			Engine.ActivityChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform))
				return m_transform is RectTransform r ? r : m_transform.BecomeRect();
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.Register(c);
			if (activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T t)
					return t;
			return default;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			Collect(list, false, true);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(list, includeInactive, false);
			return list.ToArray();
		}

		// Depth first, this object first; children only when recursing.
		void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
		{
			foreach (Component c in m_components)
				if (c is T t)
					list.Add(t);
			if (selfOnly)
				return;
			foreach (Transform child in m_transform.m_children)
				if (includeInactive || child.m_gameObject.m_activeSelf)
					child.m_gameObject.Collect(list, includeInactive, false);
		}

		/// <summary>
		/// An unknown tag simply matches nothing here and gives null, unlike Unity, which throws
		/// for a tag that is not defined in the project.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects<GameObject>())
				if (go.m_tag == tag)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}
}
