// Stand-in for the SDK's Facebook sign-in and sharing (MelriLor.Social.FacebookManager): a local Facebook user that
// signs in, links the game server's user, grants what is asked and records and logs invites and posts. Answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using MelriLor.Core;
using MelriLor.PCubed;
using MelriLor.PCubed.Services;

namespace MelriLor.Social
{
	public class FacebookManager
	{
		public static FacebookManager Instance { get; } = new FacebookManager();

		public bool IsLoggedIn { get; private set; }

		public List<string> UserGrantedPermissions { get; } = new List<string>();

		public List<FacebookAppRequestConfig> AppRequests = new List<FacebookAppRequestConfig>();

		public List<string> Posts = new List<string>();

		public void Login(Action<FacebookRequest> callback)
		{
			StandInRunner.Later(() =>
			{
				IsLoggedIn = true;
				Grant(new List<string> { "public_profile", "user_friends" });

				UserService user_service = CoreObjectManager.ServiceManager.GetService<UserService>();
				if (user_service != null)
				{
					user_service.Link("facebook");
				}

				if (callback != null)
				{
					callback(new FacebookRequest(false));
				}
			});
		}

		public void RequestPermissions(List<string> permissions, Action<FacebookRequest> callback)
		{
			StandInRunner.Later(() =>
			{
				if (IsLoggedIn)
				{
					Grant(permissions);
				}

				if (callback != null)
				{
					callback(new FacebookRequest(!IsLoggedIn));
				}
			});
		}

		public void AppRequest(FacebookAppRequestConfig config)
		{
			AppRequests.Add(config);
			Debug.Log("[Facebook] App request: " + config.Message);
		}

		public void TakeScreenShotAndSendToFacebook(string fileName, string message, Rect area, Action onScreenShotTaken, Action<FacebookRequest> callback)
		{
			Posts.Add(message);
			Debug.Log("[Facebook] Post " + fileName + ": " + message);
			StandInRunner.Later(() =>
			{
				onScreenShotTaken();

				if (callback != null)
				{
					callback(new FacebookRequest(false));
				}
			});
		}

		public void LoadProfilePicture(long userId, Action<string, Sprite> callback)
		{
			StandInRunner.Later(() => callback("https://graph.facebook.com/" + userId + "/picture", new Sprite()));
		}

		void Grant(List<string> permissions)
		{
			foreach (string permission in permissions)
			{
				if (!UserGrantedPermissions.Contains(permission))
				{
					UserGrantedPermissions.Add(permission);
				}
			}
		}
	}
}
