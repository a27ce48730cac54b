// Stand-in for Unity UI's ScrollRect: its content (the child "Content") and its scroll position as a plain value.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		RectTransform m_Content;

		public RectTransform content
		{
			get
			{
				if (m_Content == null)
				{
					m_Content = (RectTransform)transform.Find("Content");
				}
				return m_Content;
			}
			set { m_Content = value; }
		}

		public float verticalNormalizedPosition { get; set; }
	}
}
