// Stand-ins for Unity's yield instructions WaitForSeconds and WaitForEndOfFrame (Coroutine does the waiting).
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

	public sealed class WaitForEndOfFrame
	{
	}
}
