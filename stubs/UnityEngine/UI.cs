// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): fields only, no drawing.
using System.Linq;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public class BaseEventData { }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		//対象のアクティブで有効なコンポーネントのうちTであるものすべてに送る
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null) return false;
			T[] handlers = target.GetComponents<Component>().Where(c => !(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled).OfType<T>().ToArray();
			foreach (T handler in handlers) {
				try {
					functor(handler, eventData);
				} catch (System.Exception e) {
					// A handler's exception is logged here with Debug.LogError, where Unity's
					// ExecuteEvents logs it with Debug.LogException; the other handlers still run
					// in both.
					Debug.LogError(e);
				}
			}
			return handlers.Length > 0;
		}
	}
}
