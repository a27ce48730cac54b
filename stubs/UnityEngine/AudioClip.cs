// Stand-in for Unity's AudioClip: a blank placeholder.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}
}
