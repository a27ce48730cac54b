using System;
using UnityEngine;

namespace MelriLor.Core
{
	public static class NetworkState
	{
		public enum Status
		{
			Offline,
			Online
		}

		// Raised from CurrentState when the state read differs from the one last seen (PCubedManager reads it every frame).
		public static event Action<Status> NetworkStateChanged;

		static Status last_state = ReadState();

		public static Status CurrentState
		{
			get
			{
				Status state = ReadState();
				if (state != last_state)
				{
					last_state = state;
					if (NetworkStateChanged != null)
					{
						NetworkStateChanged(state);
					}
				}
				return state;
			}
		}

		static Status ReadState()
		{
			return Application.internetReachability == NetworkReachability.NotReachable ? Status.Offline : Status.Online;
		}
	}
}
