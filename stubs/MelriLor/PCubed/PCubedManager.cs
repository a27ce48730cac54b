// Stand-in for the SDK's game server client (MelriLor.PCubed.PCubedManager): an in-process server that serves the data
// file's remote config, resources and leaderboards, and keeps the user and the posted scores (ServerState).
using System;
using System.IO;
using UnityEngine;
using MelriLor.Core;
using MelriLor.PCubed.Services;

namespace MelriLor.PCubed
{
	public class PCubedManager : MonoBehaviour
	{
		public static string DataFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "StandIns", "server.json");

		// As the SDK's manager does, the network state is read every frame (NetworkState announces a change).
		void Update()
		{
			_ = NetworkState.CurrentState;
		}

		// Ready one frame later, with the services.
		public void Connect(ConnectionConfig config)
		{
			StandInRunner.Later(() =>
			{
				ServerData data = JSON.Deserialise<ServerData>(File.ReadAllText(DataFile));
				ServerState state = ServerState.Load(data);
				CoreObjectManager.ServiceManager.services.Add(new RemoteConfigService(data));
				CoreObjectManager.ServiceManager.services.Add(new UserService(state));
				CoreObjectManager.ServiceManager.services.Add(new LeaderboardService(data, state));
				CoreObjectManager.ServerConnection.IsReady = true;
			});
		}
	}
}
