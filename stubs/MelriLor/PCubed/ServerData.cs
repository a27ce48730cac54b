// Stand-in only (no SDK counterpart): the stand-in game server's data file (PCubedManager.DataFile, JSON).
using System.Collections.Generic;
using MelriLor.BrandCampaign;
using MelriLor.PCubed.Services;

namespace MelriLor.PCubed
{
	public class ServerData
	{
		// A remote config resource: the asset it serves and its string tables (language -> TSV text with a header row).
		public class Resource
		{
			public BrandCampaignData BrandCampaignData;
			public Dictionary<string, string> StringTables = new Dictionary<string, string>();
		}

		public string ResourceVersion;
		public Dictionary<string, float> Config = new Dictionary<string, float>();
		public Dictionary<string, Resource> Resources = new Dictionary<string, Resource>();
		public Dictionary<string, List<LeaderboardScore>> Leaderboards = new Dictionary<string, List<LeaderboardScore>>();
	}
}
