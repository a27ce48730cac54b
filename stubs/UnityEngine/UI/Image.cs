// Stand-in for Unity UI's Image: holds its sprite and fill amount.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}
}
