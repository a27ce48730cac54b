// Stand-in for Unity's ExecuteEvents and the handler interfaces: sends an event to the enabled handlers on a GameObject.
namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
			(handler, eventData) => handler.OnPointerClick((PointerEventData)eventData);

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			bool handled = false;
			foreach (Component component in target.components.ToArray())
			{
				if (component is T handler && (!(component is Behaviour behaviour) || (behaviour.enabled && target.activeInHierarchy)))
				{
					functor(handler, eventData);
					handled = true;
				}
			}
			return handled;
		}
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
