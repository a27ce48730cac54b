// Stand-in for Unity's TextAsset: a text given to it (Resources.Load reads them from files).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}
}
