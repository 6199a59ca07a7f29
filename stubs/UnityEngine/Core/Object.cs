// Stands in for Unity's engine core: UnityEngine.Object (names, destruction that makes an object compare equal to
// null, finding live objects, keeping objects across scene loads, Instantiate).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_name;
		internal bool m_destroyed;

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.m_gameObject, null) ? c.m_gameObject.m_name : m_name; }
			set
			{
				if (this is Component c && !ReferenceEquals(c.m_gameObject, null))
					c.m_gameObject.m_name = value;
				else
					m_name = value;
			}
		}

		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.m_destroyed; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x, yNull = !y;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
			if (go)
				go.m_dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T o in Engine.LiveObjects<T>())
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return new List<T>(Engine.LiveObjects<T>()).ToArray(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, (position, rotation));
		}
	}
}
