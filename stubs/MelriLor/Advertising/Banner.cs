// Stand-in for the SDK's banner advert (MelriLor.Advertising.Banner): records whether it is shown or destroyed.
namespace MelriLor.Advertising
{
	public class Banner
	{
		public enum AdPosition
		{
			Top
		}

		public enum AdSize
		{
			Size_320x50
		}

		public bool IsShown { get; private set; }

		public bool IsDestroyed { get; private set; }

		public void Show()
		{
			IsShown = true;
		}

		public void Destroy()
		{
			IsShown = false;
			IsDestroyed = true;
		}
	}
}
