// Stand-in for Unity UI's Text: holds its text.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public virtual string text { get; set; } = "";
	}
}
