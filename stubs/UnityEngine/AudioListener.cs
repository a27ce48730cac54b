// Stand-in for Unity's AudioListener: holds the master volume.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
