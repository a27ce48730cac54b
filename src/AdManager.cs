/*
 * Wraps the advertising library to manage one banner and one interstitial at a time.
 * ShowInterstitial destroys the banner, subscribes InterstitialFinished and mutes audio while the
 * advert plays; InterstitialFinished restores the volume, brings the banner back, raises
 * EventInterstitialAdvertFinished and releases the interstitial.
 */
using UnityEngine;
using MelriLor.Advertising;
using MelriLor.Core;

public class AdManager : Singleton<AdManager>
{
	public delegate void InterstitialAdvertFinishedEvent();
    public event InterstitialAdvertFinishedEvent EventInterstitialAdvertFinished;

    private Banner m_bannerAd;
    private Interstitial m_interstitialAd;
	
	void Start ()
	{
	}

	void Awake()
	{
    }

    public void ShowBanner()
    {
        if (ProfileManager.Instance.ShouldShowBannerAdverts())
        {
            // A banner is loaded only when none exists; later calls show the existing one.
            if( null == m_bannerAd )
            {
                if (!ProfileManager.Instance.GetAdvertsDisabled())
                {
                    m_bannerAd = Advertising.LoadBanner(Banner.AdPosition.Top, Banner.AdSize.Size_320x50);
                }
            }
            else
            {
                m_bannerAd.Show();
            }
        }
	}

	public void HideBanner()
	{
        if(m_bannerAd != null)
        {
            // Hiding destroys the banner, so the next ShowBanner call loads a new one.
            m_bannerAd.Destroy();
            m_bannerAd = null;
        }
	}

	public void DisableAds(bool disable)
	{
        // Only disabling has an effect; passing false does not reload a banner.
        if( disable )
        {
            if (m_bannerAd != null)
            {
                m_bannerAd.Destroy();
                m_bannerAd = null;
            }
        }
    }

    private void InterstitialFinished(Interstitial finished_interstitial)
	{
        // Restores the volume that ShowInterstitial set to zero.
        AudioListener.volume = 1;

        ShowBanner();
        if (finished_interstitial != null)
        {
            if (EventInterstitialAdvertFinished != null)
                EventInterstitialAdvertFinished.Invoke();

            m_interstitialAd.Finished -= InterstitialFinished;
            m_interstitialAd.Destroy();
            m_interstitialAd = null;
        }
    }

    // Wrappers around the advert interstitial functions

    public void CacheInterstitial()
    {
        Advertising.CacheInterstitial();
    }

    public bool IsInterstitialAvailable()
    {
        return Advertising.IsInterstitialReady();
    }

	public bool ShowInterstitial()
	{
        if (!IsInterstitialAvailable())
            return false;

        // The banner is removed before the interstitial shows and returns through ShowBanner when
        // the advert finishes or fails to show.
        HideBanner();
        m_interstitialAd = Advertising.GetInterstitial();
        m_interstitialAd.Finished += InterstitialFinished;

        if (m_interstitialAd.Show())
        {
            // Mute the game audio while the advert is showing
            AudioListener.volume = 0f;
            return true;
        }

        ShowBanner();
        return false;
    }
}
