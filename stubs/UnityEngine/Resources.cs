// Stand-in for Unity's Resources: objects registered under a path, else text assets from the output's Resources folder.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		// Stand-in only: what Load(path) returns (the prefabs that Unity would keep under Resources).
		public static void Register(string path, Object obj)
		{
			registered[path] = obj;
		}

		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object obj))
			{
				return obj;
			}
			foreach (string extension in new[] { ".txt", ".xml", ".json" })
			{
				string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file))
				{
					return new TextAsset(File.ReadAllText(file));
				}
			}
			return null;
		}
	}
}
