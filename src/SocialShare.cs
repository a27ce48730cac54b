/*
 * Opens the Android share chooser with a message and app URL as text and a PNG file attached. On
 * first use it creates a hidden listener object kept across scene loads, then reuses it on later
 * calls.
 */
using UnityEngine;

using MelriLor.Analytics;
using MelriLor.Core;

public class SocialShare
{
	private static GameObject s_gameObject = null;

	public static void OpenShareDialog(string generic_message, string twitter_message, string app_url, string image_path)
	{
		if (s_gameObject == null)
		{
			s_gameObject = new GameObject("SocialShareListener");
			s_gameObject.hideFlags = HideFlags.HideAndDontSave;
			s_gameObject.AddComponent<SocialShareListener>();
			GameObject.DontDestroyOnLoad(s_gameObject);
		}
		
		using AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		using AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent",("android.intent.action.SEND"));
		// The shared text is twitter_message and app_url joined by a space.
		intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", twitter_message + " " + app_url);
		using AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		using AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + image_path);
		intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uriObject);
		intent.Call<AndroidJavaObject>("setType", "image/png");
		currentActivity.Call("startActivity", intent.CallStatic<AndroidJavaObject>("createChooser", intent, "Share"));
	}
}
