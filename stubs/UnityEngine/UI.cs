// Stand-in for Unity's UI (Button, Text), UnityEvent and the EventSystem's submit event (only what the game calls).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour, ISubmitHandler
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnSubmit(BaseEventData eventData)
		{
			// Only invokes onClick; Unity's Button also plays its pressed state transition on
			// submit.
			if (enabled && gameObject.activeInHierarchy && interactable) onClick.Invoke();
		}
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface ISubmitHandler : IEventSystemHandler
	{
		void OnSubmit(BaseEventData eventData);
	}

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		void Awake() { current = this; }
	}

	public class BaseEventData
	{
		public EventSystem currentEventSystem { get; private set; }
		public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T>(T handler, BaseEventData eventData);

		public static EventFunction<ISubmitHandler> submitHandler { get { return (h, e) => h.OnSubmit(e); } }

		// Calls the function on each active, enabled component of the target that handles T; true when there was one.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			bool handled = false;
			if (target == null || !target.activeInHierarchy) return false;
			foreach (Component c in target.components.ToArray())
				if (c is T handler && !c.destroyed && !(c is Behaviour b && !b.enabled))
				{
					functor(handler, eventData);
					handled = true;
				}
			return handled;
		}
	}
}
