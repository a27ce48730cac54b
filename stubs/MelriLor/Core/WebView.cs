// Stand-in for the SDK's in-app browser (MelriLor.Core.WebView): records the pages it is asked to show.
using System;
using System.Collections.Generic;

namespace MelriLor.Core
{
	public class WebView
	{
		public static List<string> ShownPages = new List<string>();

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
			ShownPages.Add(page.ToString());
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
