// Stands in for Unity's engine core: Component and Behaviour (the enabled switch with OnEnable/OnDisable).
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		/// <summary>
		/// Unity throws once the component has been destroyed; this stub returns the GameObject
		/// anyway.
		/// </summary>
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.m_transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_parent)
				if (t.m_gameObject.activeInHierarchy && t.m_gameObject.GetComponent<T>() is T found)
					return found;
			return default;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_awake;     // Awake sent
		internal bool m_enableSent; // OnEnable sent, OnDisable not yet

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (m_awake && m_gameObject.activeInHierarchy && !m_destroyed)
					Engine.SetEnabledState(this, value);
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && m_awake && m_gameObject.activeInHierarchy; } }
	}
}
