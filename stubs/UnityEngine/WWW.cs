// Stand-in for Unity's WWW: no download; the service stand-in hands it the asset bundle.
using System.Net;

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url)
		{
		}

		// The setter is stand-in only.
		public AssetBundle assetBundle { get; set; }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
