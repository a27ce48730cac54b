// Stand-in for Unity's EventSystem: current is the scene's one (null when it has none, as in Unity).
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current
		{
			get { return FindObjectOfType<EventSystem>(); }
		}
	}
}
