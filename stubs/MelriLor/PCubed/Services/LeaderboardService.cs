// Stand-in for the SDK's leaderboard service (MelriLor.PCubed.Services.LeaderboardService): the data file's players plus
// the user's best posted score. Answers come on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using MelriLor.Core;

namespace MelriLor.PCubed.Services
{
	public class LeaderboardService
	{
		readonly ServerData data;
		readonly ServerState state;

		public LeaderboardService(ServerData data, ServerState state)
		{
			this.data = data;
			this.state = state;
		}

		public void PostScore(string leaderboardId, long score, Action<bool> callback)
		{
			long best;
			if (!state.BestScores.TryGetValue(leaderboardId, out best) || score > best)
			{
				state.BestScores[leaderboardId] = score;
				state.Save();
			}
			StandInRunner.Later(() => callback(true));
		}

		// The user is listed once it has posted a score; a tie ranks the user after the earlier players.
		public void ReadScores(string leaderboardId, Action<LeaderboardReadResult> callback)
		{
			List<LeaderboardScore> scores = new List<LeaderboardScore>();
			List<LeaderboardScore> players;
			if (data.Leaderboards.TryGetValue(leaderboardId, out players))
			{
				scores.AddRange(players);
			}

			long best;
			if (state.BestScores.TryGetValue(leaderboardId, out best))
			{
				scores.Add(new LeaderboardScore { UserID = state.User.UserID, Alias = state.User.Alias, Score = best });
			}

			LeaderboardReadResult result = new LeaderboardReadResult { Scores = scores.OrderByDescending(score => score.Score).ToList() };
			StandInRunner.Later(() => callback(result));
		}
	}
}
