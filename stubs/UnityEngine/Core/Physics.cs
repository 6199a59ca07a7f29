// Stands in for Unity's engine core physics, plainly: sphere colliders, triggers, rigidbodies under gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1 }

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public Vector3 velocity { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
				velocity += force;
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
					body.velocity += gravity * dt;
					body.transform.position += body.velocity * dt;
				}
			var colliders = new List<SphereCollider>(Engine.LiveObjects<SphereCollider>());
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

		// World-space sphere: the centre through the transform, the radius by the largest scale.
		struct Shape { public Vector3 center; public float radius; }

		static Shape Bounds(SphereCollider s)
		{
			Transform t = s.transform;
			Vector3 scale = t.lossyScale;
			return new Shape { center = t.TransformPoint(s.center),
				radius = s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z))) };
		}

		static bool Overlap(Shape a, Shape b)
		{
			return (a.center - b.center).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius);
		}
	}
}
