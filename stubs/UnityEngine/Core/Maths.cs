// Stands in for Unity's engine core maths: Mathf, Random, Color, Rect and AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Mathf
	{
		internal const float Deg2Rad = MathF.PI / 180f;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float PingPong(float t, float length)
		{
			t = t - (float)Math.Floor(t / (length * 2f)) * length * 2f;
			return length - Math.Abs(t - length);
		}

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}
	}

	public static class Random
	{
		static readonly System.Random s_random = new System.Random();

		/// <summary>
		/// In this stub the result never equals max, because NextDouble stays below 1, whereas
		/// Unity's float Range includes both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max > min ? s_random.Next(min, max) : min; }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Rect
	{
		/// <summary>
		/// The arguments are dropped in this stub, whereas Unity's Rect keeps its position and
		/// size.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	// Keys joined by cubic Hermite segments; the curve holds its end values outside its keys.
	public class AnimationCurve
	{
		struct Key { public float time, value, inTangent, outTangent; }

		readonly List<Key> m_keys = new List<Key>();

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			var curve = new AnimationCurve();
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			curve.m_keys.Add(new Key { time = timeStart, value = valueStart, inTangent = slope, outTangent = slope });
			curve.m_keys.Add(new Key { time = timeEnd, value = valueEnd, inTangent = slope, outTangent = slope });
			return curve;
		}

		public int AddKey(float time, float value)
		{
			int index = 0;
			while (index < m_keys.Count && m_keys[index].time < time)
				index++;
			if (index < m_keys.Count && m_keys[index].time == time)
				return -1;
			m_keys.Insert(index, new Key { time = time, value = value });
			return index;
		}

		// Sets both tangents of the key to the mean slope towards its neighbours.
		public void SmoothTangents(int index, float weight)
		{
			if (index < 0 || index >= m_keys.Count)
				return;
			Key k = m_keys[index];
			float sum = 0f;
			int n = 0;
			if (index > 0) { sum += Slope(m_keys[index - 1], k); n++; }
			if (index < m_keys.Count - 1) { sum += Slope(k, m_keys[index + 1]); n++; }
			k.inTangent = k.outTangent = n > 0 ? sum / n : 0f;
			m_keys[index] = k;
		}

		static float Slope(Key a, Key b) { return (b.value - a.value) / (b.time - a.time); }

		public float Evaluate(float time)
		{
			if (m_keys.Count == 0)
				return 0f;
			if (time <= m_keys[0].time)
				return m_keys[0].value;
			if (time >= m_keys[m_keys.Count - 1].time)
				return m_keys[m_keys.Count - 1].value;
			int i = 1;
			while (m_keys[i].time < time)
				i++;
			Key a = m_keys[i - 1], b = m_keys[i];
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
				+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}
}
