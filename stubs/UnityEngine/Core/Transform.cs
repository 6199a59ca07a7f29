// Stands in for Unity's engine core: Transform (local pose, world pose through the parents, children in the order
// added) and RectTransform for UI objects.
using System.Collections.Generic;
using SN = System.Numerics;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = new Vector3(1f, 1f, 1f);
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public int childCount { get { return m_children.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }

		public Vector3 position
		{
			get { return Vector3.From(WorldMatrix.Translation); }
			set
			{
				if (ReferenceEquals(m_parent, null))
					m_localPosition = value;
				else
				{
					SN.Matrix4x4.Invert(m_parent.WorldMatrix, out SN.Matrix4x4 inv);
					m_localPosition = Vector3.From(SN.Vector3.Transform(value.N, inv));
				}
			}
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_parent, null) ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = ReferenceEquals(m_parent, null) ? value : m_parent.rotation.Inverse() * value; }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_localScale;
				for (Transform t = m_parent; !ReferenceEquals(t, null); t = t.m_parent)
					s = new Vector3(s.x * t.m_localScale.x, s.y * t.m_localScale.y, s.z * t.m_localScale.z);
				return s;
			}
		}

		// Row-vector matrices: scale, then rotate, then move, then the parent's.
		internal SN.Matrix4x4 WorldMatrix
		{
			get
			{
				SN.Matrix4x4 m = SN.Matrix4x4.CreateScale(m_localScale.N) * SN.Matrix4x4.CreateFromQuaternion(m_localRotation.N)
					* SN.Matrix4x4.CreateTranslation(m_localPosition.N);
				return ReferenceEquals(m_parent, null) ? m : m * m_parent.WorldMatrix;
			}
		}

		internal Vector3 TransformPoint(Vector3 p) { return Vector3.From(SN.Vector3.Transform(p.N, WorldMatrix)); }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_parent))
				return;
			bool wasActive = m_gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			m_parent?.m_children.Remove(this);
			m_parent = parent;
			parent?.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = ReferenceEquals(parent, null) ? new Vector3(1f, 1f, 1f) : parent.lossyScale;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.ActivityChanged(m_gameObject, wasActive);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// Turns this plain transform into a RectTransform in place, as AddComponent<RectTransform>() does in Unity.
		internal RectTransform BecomeRect()
		{
			var r = new RectTransform { m_gameObject = m_gameObject, m_localPosition = m_localPosition,
				m_localRotation = m_localRotation, m_localScale = m_localScale, m_parent = m_parent };
			r.m_children.AddRange(m_children);
			foreach (Transform child in m_children)
				child.m_parent = r;
			if (!ReferenceEquals(m_parent, null))
				m_parent.m_children[m_parent.m_children.IndexOf(this)] = r;
			m_gameObject.m_components[0] = r;
			m_gameObject.m_transform = r;
			m_destroyed = true;
			Engine.Register(r);
			return r;
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		internal Vector2 m_size = new Vector2(100f, 100f);

		// Anchors and pivot stay at the parent's centre here, so the anchored position is the local x and y.
		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_localPosition.x, m_localPosition.y); }
			set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
		}

		/// <summary>
		/// Only the stored size changes in this stub, whereas Unity also changes sizeDelta so that
		/// the rect really resizes around its anchors.
		/// </summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
				m_size.x = size;
			else
				m_size.y = size;
		}
	}
}
