// Stand-in for Unity's SystemInfo: the device's description.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return "Android OS 10 / API-29"; }
		}

		public static string deviceModel
		{
			get { return "Stand-in Phone"; }
		}
	}
}
