// Stand-in for the SDK's interstitial advert (MelriLor.Advertising.Interstitial): showing uses the cached advert,
// which finishes after a few seconds of game time.
using System;
using MelriLor.Core;

namespace MelriLor.Advertising
{
	public class Interstitial
	{
		const float advert_length = 3f;

		public event Action<Interstitial> Finished;

		bool destroyed;

		public bool Show()
		{
			if (!Advertising.interstitial_cached)
			{
				return false;
			}

			Advertising.interstitial_cached = false;
			StandInRunner.Later(() =>
			{
				if (!destroyed && Finished != null)
				{
					Finished(this);
				}
			}, advert_length);
			return true;
		}

		public void Destroy()
		{
			destroyed = true;
		}
	}
}
