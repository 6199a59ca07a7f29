// Stands in for UnityEngine.UI (Graphic, Image, Text, Button): nothing is drawn; a graphic keeps its
// colour, material, text, and the alpha its CanvasRenderer reports (CrossFadeAlpha fades it over time).
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		Color m_color = Color.white;
		Material m_material;

		public virtual Color color { get => m_color; set => m_color = value; }

		public virtual Material material { get => m_material ?? (m_material = new Material()); set => m_material = value; }

		// the object's CanvasRenderer, added with the graphic's first need of it
		public CanvasRenderer canvasRenderer
		{
			get
			{
				CanvasRenderer r = GetComponent<CanvasRenderer>();
				return r ? r : gameObject.AddComponent<CanvasRenderer>();
			}
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.CrossFade(alpha, duration, ignoreTimeScale);
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		string m_text = "";

		public virtual string text { get => m_text; set => m_text = value; }
	}

	public class Button : MonoBehaviour { }
}
