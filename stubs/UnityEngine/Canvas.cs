// Stand-in for Unity's Canvas: there is no layout to update.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases()
		{
			// Nothing is laid out.
		}
	}
}
