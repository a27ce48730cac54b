// Stand-in for the SDK's ad network (MelriLor.Advertising.Advertising): banners are recorded, one interstitial is cached at a time.
using System.Collections.Generic;

namespace MelriLor.Advertising
{
	public static class Advertising
	{
		public static List<Banner> Banners = new List<Banner>();

		internal static bool interstitial_cached;

		public static Banner LoadBanner(Banner.AdPosition position, Banner.AdSize size)
		{
			Banner banner = new Banner();
			banner.Show();
			Banners.Add(banner);
			return banner;
		}

		public static void CacheInterstitial()
		{
			interstitial_cached = true;
		}

		public static bool IsInterstitialReady()
		{
			return interstitial_cached;
		}

		public static Interstitial GetInterstitial()
		{
			return new Interstitial();
		}
	}
}
