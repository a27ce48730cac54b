// Stand-in for Unity's WaitForSeconds yield instruction (Coroutine does the waiting).
namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
