// Stand-in for Unity's Touch: one finger's position.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; internal set; }
	}
}
