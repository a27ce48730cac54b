// Stand-in for Unity's AssetBundle: holds the assets given to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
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
