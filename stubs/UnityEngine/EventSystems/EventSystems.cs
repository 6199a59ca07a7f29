// Stands in for UnityEngine.EventSystems: there is no renderer, so a raycast into the UI finds nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) { }

		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public interface ISelectHandler
	{
		void OnSelect(BaseEventData eventData);
	}

	public class EventSystem : MonoBehaviour
	{
		static EventSystem s_current;

		// the one set, or else the first active one
		public static EventSystem current
		{
			get => s_current && s_current.isActiveAndEnabled ? s_current : (s_current = FindObjectOfType<EventSystem>());
			set => s_current = value;
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
	}
}
