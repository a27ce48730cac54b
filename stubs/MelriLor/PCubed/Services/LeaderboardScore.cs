// Stand-in for the SDK's leaderboard entry (MelriLor.PCubed.Services.LeaderboardScore).
namespace MelriLor.PCubed.Services
{
	public class LeaderboardScore
	{
		public long UserID;
		public string Alias;
		public long Score;
	}
}
