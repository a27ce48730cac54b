// Stand-in for Unity's EventSystem: current is the live one, else one made on demand.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static EventSystem s_current;

		public static EventSystem current
		{
			get
			{
				if (s_current == null)
				{
					s_current = FindObjectOfType<EventSystem>() ?? new EventSystem();
				}
				return s_current;
			}
		}
	}
}
