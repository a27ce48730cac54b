// Stand-ins for Unity's Camera (main: the camera tagged MainCamera) and Canvas (no layout to update).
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

	public sealed class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases()
		{
			// Nothing is laid out.
		}
	}
}
