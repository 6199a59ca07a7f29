// Stands in for Unity's engine core maths: Vector2, Vector3 and Quaternion (left-handed, Y up, Euler in ZXY order).
using System;
using SN = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

		public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }

		public void Normalize()
		{
			float m = magnitude;
			this = m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 lhs, Vector3 rhs) { return (lhs - rhs).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }

		internal SN.Vector3 N { get { return new SN.Vector3(x, y, z); } }
		internal static Vector3 From(SN.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis.Normalize();
			return From(SN.Quaternion.CreateFromAxisAngle(axis.N, angle * Mathf.Deg2Rad));
		}

		// Unity turns around z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			SN.Vector3 f = SN.Vector3.Normalize(forward.N);
			// A zero forward vector gives identity silently in this stub, whereas Unity also logs
			// that the look rotation viewing vector is zero.
			if (forward.sqrMagnitude < 1e-10f)
				return identity;
			SN.Vector3 r = SN.Vector3.Cross(upwards.N, f);
			if (r.LengthSquared() < 1e-10f)
				return From(FromTo(SN.Vector3.UnitZ, f));
			r = SN.Vector3.Normalize(r);
			SN.Vector3 u = SN.Vector3.Cross(f, r);
			var m = new SN.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
			return From(SN.Quaternion.Normalize(SN.Quaternion.CreateFromRotationMatrix(m)));
		}

		static SN.Quaternion FromTo(SN.Vector3 a, SN.Vector3 b)
		{
			SN.Vector3 c = SN.Vector3.Cross(a, b);
			float d = SN.Vector3.Dot(a, b);
			if (c.LengthSquared() < 1e-10f)
				return d > 0 ? SN.Quaternion.Identity : SN.Quaternion.CreateFromAxisAngle(SN.Vector3.UnitY, MathF.PI);
			return SN.Quaternion.Normalize(new SN.Quaternion(c, 1f + d));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return From(SN.Quaternion.Slerp(a.N, b.N, Mathf.Clamp01(t)));
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs) { return From(lhs.N * rhs.N); }

		internal SN.Quaternion N { get { return new SN.Quaternion(x, y, z, w); } }
		internal static Quaternion From(SN.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
		internal Quaternion Inverse() { return From(SN.Quaternion.Inverse(N)); }
	}
}
