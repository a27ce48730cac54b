// Stand-in for Unity's Application: an Android build; data folders and reachability the player can set; opened URLs recorded.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string persistent_data_path = Path.Combine(Path.GetTempPath(), "FourLetters", "Persistent");
		static string temporary_cache_path = Path.Combine(Path.GetTempPath(), "FourLetters", "Cache");

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(persistent_data_path).FullName; }
			set { persistent_data_path = value; }
		}

		public static string temporaryCachePath
		{
			get { return Directory.CreateDirectory(temporary_cache_path).FullName; }
			set { temporary_cache_path = value; }
		}

		public static string version
		{
			get { return "1.0.0"; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		// Set by the player's network command.
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;

		public static event System.Action quitting;

		// The player quits when it ends.
		public static void Quit()
		{
			quitting?.Invoke();
		}

		// Stand-in only: every address given to OpenURL.
		public static List<string> OpenedURLs { get; } = new List<string>();

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}
	}
}
