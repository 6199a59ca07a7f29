// Stands in for UnityEngine's rendering-side types (Camera, Renderer, MeshRenderer, SpriteRenderer,
// Material, RenderTexture, Canvas, CanvasGroup, CanvasRenderer, RectTransformUtility): nothing is
// drawn, they hold their state; a world point's screen point is its own x and y.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }

		// the first active, enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		internal Renderer m_owner;

		public Material() { }

		public Material(Material source)
		{
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string name, Color value) => m_colors[name] = value;
		public Color GetColor(string name) => m_colors.TryGetValue(name, out Color value) ? value : default;
		public void SetFloat(string name, float value) => m_floats[name] = value;
	}

	public class Renderer : Component
	{
		Material m_material;

		// the renderer's own copy, made on first read (as for a copy of the renderer that shares the original's)
		public Material material
		{
			get
			{
				if (m_material == null || m_material.m_owner != this)
				{
					m_material = m_material == null ? new Material() : new Material(m_material);
					m_material.m_owner = this;
				}
				return m_material;
			}
			set => m_material = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class RenderTexture : Object { }

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
	}

	public class CanvasRenderer : Component
	{
		float m_from = 1f, m_to = 1f, m_start, m_duration;
		bool m_unscaled;

		public void SetAlpha(float alpha)
		{
			m_from = m_to = alpha;
			m_duration = 0f;
		}

		// the alpha of a running fade, from the time now
		public float GetAlpha()
		{
			if (m_duration <= 0f) return m_to;
			return Mathf.Lerp(m_from, m_to, ((m_unscaled ? Time.unscaledTime : Time.time) - m_start) / m_duration);
		}

		// Graphic.CrossFadeAlpha: a fade from the current alpha; at once when the object is inactive
		internal void CrossFade(float alpha, float duration, bool ignoreTimeScale)
		{
			if (duration <= 0f || !gameObject.activeInHierarchy)
			{
				SetAlpha(alpha);
				return;
			}
			m_from = GetAlpha();
			m_to = alpha;
			m_unscaled = ignoreTimeScale;
			m_start = ignoreTimeScale ? Time.unscaledTime : Time.time;
			m_duration = duration;
		}
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
	}
}
