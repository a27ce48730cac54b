// Stand-in for Unity's BaseEventData: the data an event is sent with (it carries nothing here).
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}
}
