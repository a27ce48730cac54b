/*
 * Shows a Facebook sign-in upsell and records the visit with UpsellManager. Sign-in switches
 * straight to the thanks panel without waiting for the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookConnectUpsellScreen : UISceneBase
{
	GameObject node_normal;
	GameObject node_thanks;

	public void OnScreenEntry()
	{
		node_normal = transform.Find("Upsell").gameObject;
		node_thanks = transform.Find("Thanks").gameObject;

		node_normal.SetActive(true);
		node_thanks.SetActive(false);

		UpsellManager.Instance.SetFacebookConnectLater();
	}

	public void OnSignIn()
	{
		ProfileManager.Instance.SignInWithFacebook(null);

		node_normal.SetActive(false);
		node_thanks.SetActive(true);
	}
}
