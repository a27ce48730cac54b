/*
 * Unity component that logs social-post results; a successful post is also sent as a "Social
 * Share" analytics event carrying the channel, while failures are only logged.
 */
using UnityEngine;

using MelriLor.Analytics;
using MelriLor.Core;

public class SocialShareListener : MonoBehaviour
{
	public void OnPostSent(string channel)
	{
		Log.Debug("SocialShareListener: OnPostSent(): channel=" + channel + "\n");

        // No event is built or sent unless the Analytics singleton exists.
        if (Singleton<Analytics>.Instance == null)
        {
            return;
        }

        AnalyticEvent analyticEvent = Analytics.Event("Social Share")
                                               .AddString("channel", channel);
        Analytics.Send(analyticEvent);
	}
	
	public void OnPostFailed(string error)
	{
		Log.Debug("SocialShareListener: OnPostFailed(): error=" + error + "\n");
	}
}
