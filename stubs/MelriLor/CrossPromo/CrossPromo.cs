// Stand-in for the SDK's cross-promotion widget (MelriLor.CrossPromo.CrossPromo): records whether it is paused.
namespace MelriLor.CrossPromo
{
	public class CrossPromo : Singleton<CrossPromo>
	{
		public bool IsPaused { get; private set; }

		public void Pause()
		{
			IsPaused = true;
		}

		public void Resume()
		{
			IsPaused = false;
		}
	}
}
