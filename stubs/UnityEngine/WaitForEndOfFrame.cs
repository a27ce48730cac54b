// Stand-in for Unity's WaitForEndOfFrame yield instruction (Coroutine does the waiting).
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame
	{
	}
}
