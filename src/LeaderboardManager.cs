using System;
using System.Collections.Generic;
using MelriLor.Core;
using MelriLor.PCubed;
using MelriLor.PCubed.Services;

public class LeaderboardManager : Singleton<LeaderboardManager>
{
	public event Action<GameDefines.ELeaderboard> EventLeaderboardScorePosted;
	public event Action<GameDefines.ELeaderboard> EventLeaderboardResultsReturned;

	Dictionary<GameDefines.ELeaderboard, LeaderboardReadResult> results = new Dictionary<GameDefines.ELeaderboard, LeaderboardReadResult>();
	int active_request_count = 0;

	// The user's place on the Normal leaderboard (0 is first, -1 not on it) in the last read and the read before,
	// and the players who changed places with the user between those reads.
	public int CurrentPlayerPosition { get; private set; } = -1;
	public int PreviousPlayerPosition { get; private set; } = -1;
	public List<LeaderboardScore> NormalPlayersOvertakenByUser { get; private set; } = new List<LeaderboardScore>();
	public List<LeaderboardScore> NormalPlayersWhoOvertookUser { get; private set; } = new List<LeaderboardScore>();
	public LeaderboardScore NormalPlayerInFrontOfUser { get; private set; }

	// A post counts as a request: the read that follows it (GameController.OnLeaderboardScorePosted) starts
	// before the post stops counting, so the game over ticker waits for the new positions.
	public void PostHighScoreToLeaderboard(GameDefines.ELeaderboard leaderboard, int score)
	{
		LeaderboardService service = CoreObjectManager.ServiceManager.GetService<LeaderboardService>();
		if (service == null)
		{
			return;
		}

		Log.Debug("Posting score " + score + " to leaderboard " + leaderboard);
		++active_request_count;
		service.PostScore(leaderboard.ToString(), score, posted =>
		{
			if (posted && EventLeaderboardScorePosted != null)
			{
				EventLeaderboardScorePosted(leaderboard);
			}
			--active_request_count;
		});
	}

	// The leaderboards are read for a Facebook user only: the main menu offers the Facebook connection to the others,
	// and the game over ticker tells leaderboard news only to a Facebook user.
	public void RequestLeaderboard(GameDefines.ELeaderboard leaderboard)
	{
		LeaderboardService service = CoreObjectManager.ServiceManager.GetService<LeaderboardService>();
		if (service == null || !Singleton<ProfileManager>.Instance.IsFacebookAuthenticated())
		{
			return;
		}

		++active_request_count;
		service.ReadScores(leaderboard.ToString(), result => OnLeaderboardRead(leaderboard, result));
	}

	void OnLeaderboardRead(GameDefines.ELeaderboard leaderboard, LeaderboardReadResult result)
	{
		--active_request_count;

		LeaderboardReadResult previous = GetLeaderboardResult(leaderboard);
		results[leaderboard] = result;
		if (leaderboard == GameDefines.ELeaderboard.Normal)
		{
			UpdatePlayerPositions(previous, result);
		}

		if (EventLeaderboardResultsReturned != null)
		{
			EventLeaderboardResultsReturned(leaderboard);
		}
	}

	void UpdatePlayerPositions(LeaderboardReadResult previous, LeaderboardReadResult current)
	{
		long user_id = Singleton<ProfileManager>.Instance.GetUserID();

		PreviousPlayerPosition = (previous == null) ? -1 : FindPosition(previous, user_id);
		CurrentPlayerPosition = FindPosition(current, user_id);
		NormalPlayerInFrontOfUser = (CurrentPlayerPosition > 0) ? current.Scores[CurrentPlayerPosition - 1] : null;
		NormalPlayersOvertakenByUser = new List<LeaderboardScore>();
		NormalPlayersWhoOvertookUser = new List<LeaderboardScore>();

		if (PreviousPlayerPosition == -1 || CurrentPlayerPosition == -1)
		{
			return;
		}

		// Nearest to the user first
		for (int i = 0; i < current.Scores.Count; ++i)
		{
			int previous_position = FindPosition(previous, current.Scores[i].UserID);
			if (previous_position == -1 || i == CurrentPlayerPosition)
			{
				continue;
			}

			bool was_ahead = previous_position < PreviousPlayerPosition;
			bool is_ahead = i < CurrentPlayerPosition;
			if (was_ahead && !is_ahead)
			{
				NormalPlayersOvertakenByUser.Add(current.Scores[i]);
			}
			else if (!was_ahead && is_ahead)
			{
				NormalPlayersWhoOvertookUser.Insert(0, current.Scores[i]);
			}
		}
	}

	int FindPosition(LeaderboardReadResult result, long user_id)
	{
		return result.Scores.FindIndex(score => score.UserID == user_id);
	}

	public int GetLeaderboardEntryCount(GameDefines.ELeaderboard leaderboard)
	{
		LeaderboardReadResult result = GetLeaderboardResult(leaderboard);
		return (result == null) ? 0 : result.Scores.Count;
	}

	public LeaderboardReadResult GetLeaderboardResult(GameDefines.ELeaderboard leaderboard)
	{
		LeaderboardReadResult result;
		results.TryGetValue(leaderboard, out result);
		return result;
	}

	public bool IsRequestActive()
	{
		return active_request_count > 0;
	}

	// True when the game over ticker has a change to tell of
	public bool LeaderboardPositionChanged()
	{
		return (CurrentPlayerPosition == 0 && PreviousPlayerPosition > 0)
			|| NormalPlayersOvertakenByUser.Count > 0
			|| NormalPlayersWhoOvertookUser.Count > 0;
	}

	public bool IsInFirstPlace()
	{
		return CurrentPlayerPosition == 0;
	}
}
