using System;
using System.Collections.Generic;
using UnityEngine;
using MelriLor.PCubed.Services;
using MelriLor.Social;

public class ProfileImageManager : Singleton<ProfileImageManager>
{
	public class ProfileImage
	{
		public long user_id;
		public string image_url;
	}

	public event Action<ProfileImage> EventImageDownloaded;

	// By user id; null while the picture is loading
	Dictionary<long, Sprite> images = new Dictionary<long, Sprite>();

	public void RequestLeaderboardImages(GameDefines.ELeaderboard leaderboard)
	{
		foreach (LeaderboardScore score in LeaderboardManager.Instance.GetLeaderboardResult(leaderboard).Scores)
		{
			long user_id = score.UserID;
			if (images.ContainsKey(user_id))
			{
				continue;
			}

			images[user_id] = null;
			FacebookManager.Instance.LoadProfilePicture(user_id, (url, sprite) => OnImageDownloaded(user_id, url, sprite));
		}
	}

	void OnImageDownloaded(long user_id, string url, Sprite sprite)
	{
		images[user_id] = sprite;

		ProfileImage profile_image = new ProfileImage();
		profile_image.user_id = user_id;
		profile_image.image_url = url;
		if (EventImageDownloaded != null)
		{
			EventImageDownloaded(profile_image);
		}
	}

	public Sprite GetFacebookProfileImage(long user_id)
	{
		Sprite sprite;
		images.TryGetValue(user_id, out sprite);
		return sprite;
	}
}
