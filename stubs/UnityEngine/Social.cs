// Stand-in for Unity's Social (Google Play Games): a local user who signs in; progress and scores are logged, progress recorded.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		// Stand-in only: every ReportProgress (achievement id, percent).
		public static List<KeyValuePair<string, double>> ReportedProgress { get; } = new List<KeyValuePair<string, double>>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			ReportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
			Debug.Log("[Google Play Games] Progress " + achievementID + ": " + progress);
			callback?.Invoke(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[Google Play Games] Score " + board + ": " + score);
			callback?.Invoke(true);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(new IAchievement[0]);
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
	}
}
