// Stand-in for the SDK's leaderboard read result (MelriLor.PCubed.Services.LeaderboardReadResult): scores best first.
using System.Collections.Generic;

namespace MelriLor.PCubed.Services
{
	public class LeaderboardReadResult
	{
		public List<LeaderboardScore> Scores;
	}
}
