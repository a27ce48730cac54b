// Stand-in for Unity's Handheld (the device's activity indicator) and AndroidActivityIndicatorStyle.
namespace UnityEngine
{
	public static class Handheld
	{
		// A console shows no activity indicator.
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}
	}

	public enum AndroidActivityIndicatorStyle
	{
		Large = 0
	}
}
