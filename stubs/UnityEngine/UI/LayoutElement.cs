// Stand-in for Unity UI's LayoutElement: holds its sizes.
namespace UnityEngine.UI
{
	public class LayoutElement : MonoBehaviour
	{
		public virtual float minHeight { get; set; }
		public virtual float preferredHeight { get; set; }
	}
}
