// Stands in for Unity's engine core: Instantiate's copy of an object tree. Every component's fields are copied;
// references into the tree point at the copies, references outside are shared; lists and arrays are new ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, (Vector3 position, Quaternion rotation) pose)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be copied; a component fails this cast, where Unity clones the
			// component's object.
			GameObject source = (GameObject)original;
			var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			foreach ((Component from, Component to) in pairs)
				CopyFields(from, to, map);
			root.m_transform.m_localPosition = pose.position;
			root.m_transform.m_localRotation = pose.rotation;
			if (root.activeInHierarchy)
				Engine.Activate(root);
			return root;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, Object> map, List<(Component, Component)> pairs)
		{
			Transform st = source.m_transform;
			var copy = new GameObject(source.name, st is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			copy.tag = source.tag;
			copy.m_activeSelf = source.m_activeSelf;
			Transform ct = copy.m_transform;
			ct.m_localPosition = st.m_localPosition;
			ct.m_localRotation = st.m_localRotation;
			ct.m_localScale = st.m_localScale;
			if (st is RectTransform sr)
				((RectTransform)ct).m_size = sr.m_size;
			ct.m_parent = parent;
			parent?.m_children.Add(ct);
			map[source] = copy;
			map[st] = ct;
			foreach (Component c in source.m_components)
				if (!(c is Transform))
				{
					var cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.m_gameObject = copy;
					copy.m_components.Add(cc);
					Engine.Register(cc);
					map[c] = cc;
					pairs.Add((c, cc));
				}
			foreach (Transform child in st.m_children)
				CopyTree(child.m_gameObject, ct, map, pairs);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, Object> map)
		{
			if (from is Behaviour b)
				((Behaviour)to).m_enabled = b.m_enabled;
			// Every field not marked NonSerialized is copied, private ones without SerializeField
			// too, where Unity copies only serialized fields.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized)
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array && array.Rank == 1)
			{
				var copy = (Array)array.Clone();
				if (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(item is Object ? Remap(item, map) : item);
				return copy;
			}
			// Any other reference, such as a dictionary or a plain class object, stays shared with
			// the source.
			return value;
		}
	}
}
