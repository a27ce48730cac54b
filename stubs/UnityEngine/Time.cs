// Stand-in for Unity's Time: game time advanced by Engine.Step only (no wall clock).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float time
		{
			get { return (float)Engine.time; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)Engine.time; }
		}

		public static float timeScale
		{
			get { return 1f; }
		}
	}
}
