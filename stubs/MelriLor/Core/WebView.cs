// Stand-in for the SDK's in-app browser (MelriLor.Core.WebView): logs the page it is asked to show.
using System;

namespace MelriLor.Core
{
	public class WebView
	{
		public event Action WebViewClosed;

		Uri page;

		public WebView(string closeButtonName)
		{
		}

		public void Load(Uri uri)
		{
			page = uri;
		}

		public void Show()
		{
			UnityEngine.Debug.Log("[WebView] Show " + page);
		}

		// Raises WebViewClosed once: the game's handler calls Dispose again.
		public void Dispose()
		{
			Action closed = WebViewClosed;
			WebViewClosed = null;
			if (closed != null)
			{
				closed();
			}
		}
	}
}
