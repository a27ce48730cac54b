using UnityEngine;
using UnityEngine.UI;
using MelriLor.PCubed.Services;

// A row of the main menu's leaderboard: children Rank, Name, Score (Text) and Image (the profile picture).
public class LeaderboardUIEntry : MonoBehaviour
{
	public void SetScore(LeaderboardScore score, bool is_player = false)
	{
		if (score == null)
		{
			SetEmpty();
			return;
		}

		int rank = LeaderboardManager.Instance.GetLeaderboardResult(GameDefines.ELeaderboard.Normal).Scores.IndexOf(score) + 1;
		Color text_colour = (rank == 1) ? GameDefines.LeaderboardTextColourFirst : GameDefines.LeaderboardTextColourNormal;
		SetRow(rank.ToString(), score.Alias, score.Score.ToString(), text_colour, is_player);
		RefreshImage(score.UserID, is_player);
	}

	public void SetEmpty()
	{
		SetRow(string.Empty, string.Empty, string.Empty, GameDefines.LeaderboardTextColourNormal, false);
		transform.Find("Image").GetComponent<Image>().enabled = false;
	}

	public void RefreshImage(long user_id, bool is_player)
	{
		Image image = transform.Find("Image").GetComponent<Image>();
		Sprite profile_pic = ProfileImageManager.Instance.GetFacebookProfileImage(user_id);
		if (profile_pic)
		{
			image.sprite = profile_pic;
		}
		image.enabled = profile_pic;
	}

	void SetRow(string rank, string alias, string score, Color text_colour, bool is_player)
	{
		SetText("Rank", rank, text_colour);
		SetText("Name", alias, text_colour);
		SetText("Score", score, text_colour);
		GetComponent<Image>().color = is_player ? GameDefines.LeaderboardBGColourPlayer : GameDefines.LeaderboardBGColourNormal;
	}

	void SetText(string child, string value, Color colour)
	{
		Text text = transform.Find(child).GetComponent<Text>();
		text.text = value;
		text.color = colour;
	}
}
