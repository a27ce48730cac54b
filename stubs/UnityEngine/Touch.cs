// Stand-in for Unity's Touch and KeyCode: one finger's position; the keys the scripts read.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; internal set; }
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27
	}
}
