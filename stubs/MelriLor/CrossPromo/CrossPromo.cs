// Stand-in for the SDK's cross-promotion widget (MelriLor.CrossPromo.CrossPromo): shows nothing.
namespace MelriLor.CrossPromo
{
	public class CrossPromo : Singleton<CrossPromo>
	{
		public void Pause()
		{
		}

		public void Resume()
		{
		}
	}
}
