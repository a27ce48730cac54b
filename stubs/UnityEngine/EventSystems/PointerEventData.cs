// Stand-in for Unity's PointerEventData: the data of a click (it carries nothing here).
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}
	}
}
