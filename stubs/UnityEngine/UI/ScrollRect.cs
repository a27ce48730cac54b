// Stand-in for Unity UI's ScrollRect: its content (the child "Content") and its scroll position as a plain value.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content
		{
			get { return (RectTransform)transform.Find("Content"); }
		}

		public float verticalNormalizedPosition { get; set; }
	}
}
