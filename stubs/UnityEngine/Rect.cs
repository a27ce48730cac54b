// Stand-in for Unity's Rect: its size (nothing reads its position).
namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
			this.width = width;
			this.height = height;
		}

		public float width { get; }
		public float height { get; }
	}
}
