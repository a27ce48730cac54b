// Stand-in for Unity's Camera: main is the camera tagged MainCamera, if the scene has one.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					foreach (Component component in go.components)
					{
						if (component is Camera camera)
						{
							return camera;
						}
					}
				}
				return null;
			}
		}
	}
}
