// Stand-in for Unity's WWW and AssetBundle: no download; a bundle holds the assets given to it.
using System;
using System.Collections.Generic;
using System.Net;

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url)
		{
			this.url = url;
		}

		public string url { get; }

		// The setter is stand-in only.
		public AssetBundle assetBundle { get; set; }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// Stand-in only.
		public void AddAsset(string name, Object asset)
		{
			assets[name] = asset;
		}

		public Object LoadAsset(string name, Type type)
		{
			return assets.TryGetValue(name, out Object asset) && type.IsInstanceOfType(asset) ? asset : null;
		}
	}
}
