// Stand-in for Unity's Vector3 (nothing reads z).
namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}
	}
}
