// Stands in for Unity's engine core physics, plainly: box and sphere colliders, triggers, rigidbodies under gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1 }

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool detectCollisions { get; set; } = true;
		public Vector3 velocity { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
				velocity += force * ((mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime) / mass);
		}
	}
}

namespace UnityEngine
{
	// The physics step run after each FixedUpdate: rigidbodies fall and move, then triggers entered are told.
	internal static class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { s_touching.Clear(); }

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody body in Engine.LiveObjects<Rigidbody>())
				if (!body.isKinematic)
				{
					if (body.useGravity)
						body.velocity += gravity * dt;
					body.transform.position += body.velocity * dt;
				}
			var colliders = new List<Collider>(Engine.LiveObjects<Collider>());
			var bodies = colliders.ConvertAll(Body);
			var bounds = colliders.ConvertAll(Bounds);
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || (bodies[i] == null && bodies[j] == null) || ReferenceEquals(bodies[i], bodies[j])
						|| !Overlap(bounds[i], bounds[j]))
						continue;
					touching.Add((a, b));
					if (!s_touching.Contains((a, b)))
					{
						Tell(a, b);
						Tell(b, a);
					}
				}
			s_touching = touching;
		}

		// The rigidbody a collider moves with (on its object or a parent), if it takes part in collisions.
		static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; !ReferenceEquals(t, null); t = t.m_parent)
				if (t.m_gameObject.GetComponent<Rigidbody>() is Rigidbody r && !r.m_destroyed)
					return r.detectCollisions ? r : null;
			return null;
		}

		// Trigger messages reach every script of the object, disabled ones too, as in Unity.
		static void Tell(Collider self, Collider other)
		{
			foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
				if (b && self && other && self.gameObject.activeInHierarchy)
					Engine.Send(b, "OnTriggerEnter", other);
		}

		// World-space shape: a sphere (radius > 0) or a box's bounds (its eight corners through the transform).
		struct Shape { public Vector3 min, max, center; public float radius; }

		static Shape Bounds(Collider c)
		{
			Transform t = c.transform;
			if (c is SphereCollider s)
			{
				Vector3 scale = t.lossyScale;
				return new Shape { center = t.TransformPoint(s.center),
					radius = s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z))) };
			}
			var box = c as BoxCollider;
			Vector3 center = box != null ? box.center : Vector3.zero, half = box != null ? box.size * 0.5f : Vector3.zero;
			var shape = new Shape { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
				shape.min = new Vector3(Math.Min(shape.min.x, p.x), Math.Min(shape.min.y, p.y), Math.Min(shape.min.z, p.z));
				shape.max = new Vector3(Math.Max(shape.max.x, p.x), Math.Max(shape.max.y, p.y), Math.Max(shape.max.z, p.z));
			}
			return shape;
		}

		static bool Overlap(Shape a, Shape b)
		{
			if (a.radius > 0f && b.radius > 0f)
				return (a.center - b.center).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius);
			if (a.radius > 0f || b.radius > 0f)
			{
				Shape s = a.radius > 0f ? a : b, box = a.radius > 0f ? b : a;
				Vector3 c = s.center, d = new Vector3(c.x - Mathf.Clamp(c.x, box.min.x, box.max.x),
					c.y - Mathf.Clamp(c.y, box.min.y, box.max.y), c.z - Mathf.Clamp(c.z, box.min.z, box.max.z));
				return d.sqrMagnitude <= s.radius * s.radius;
			}
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
		}
	}
}
