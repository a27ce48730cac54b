// Stand-in only (no SDK counterpart): what the stand-in game server keeps across restarts (the user and its best
// scores), in <persistentDataPath>/pcubed_server.json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using MelriLor.Core;
using MelriLor.PCubed.Services;

namespace MelriLor.PCubed
{
	public class ServerState
	{
		public User User;
		public Dictionary<string, long> BestScores = new Dictionary<string, long>();

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "pcubed_server.json"); }
		}

		// A new anonymous user takes the id after the data file's players.
		public static ServerState Load(ServerData data)
		{
			if (File.Exists(FilePath))
			{
				return JSON.Deserialise<ServerState>(File.ReadAllText(FilePath));
			}

			long user_id = data.Leaderboards.Values.SelectMany(scores => scores).Select(score => score.UserID).DefaultIfEmpty(0).Max() + 1;
			ServerState state = new ServerState();
			state.User = new User { UserID = user_id, Alias = "Player " + user_id, PrimaryAuthService = new AuthService { Type = "anonymous" } };
			state.Save();
			return state;
		}

		public void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JSON.Serialise(this));
		}
	}
}
