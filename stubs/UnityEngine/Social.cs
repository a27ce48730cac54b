// Stand-in for Unity's Social (Google Play Games): a local user who signs in; progress and scores are recorded.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		// Stand-in only: every ReportProgress (achievement id, percent) and ReportScore (score, board).
		public static List<KeyValuePair<string, double>> ReportedProgress { get; } = new List<KeyValuePair<string, double>>();
		public static List<KeyValuePair<string, long>> ReportedScores { get; } = new List<KeyValuePair<string, long>>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			ReportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
			callback?.Invoke(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			ReportedScores.Add(new KeyValuePair<string, long>(board, score));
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
