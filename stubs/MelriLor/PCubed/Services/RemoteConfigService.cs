// Stand-in for the SDK's remote config service (MelriLor.PCubed.Services.RemoteConfigService): the data file's config
// values (keys = RemoteConfigSettings property names), resource version and resources.
using System;
using System.Collections.Generic;
using MelriLor.Core;

namespace MelriLor.PCubed.Services
{
	public class RemoteConfigService
	{
		readonly ServerData data;
		readonly Dictionary<string, RemoteConfigResource> resources = new Dictionary<string, RemoteConfigResource>();

		public RemoteConfigService(ServerData data)
		{
			this.data = data;
			foreach (KeyValuePair<string, ServerData.Resource> resource in data.Resources)
			{
				resources[resource.Key] = new RemoteConfigResource(resource.Key, resource.Value);
			}
		}

		public bool ConfigLoadedFromServer
		{
			get { return data.Config.Count > 0; }
		}

		public string ResourceVersion
		{
			get { return data.ResourceVersion; }
		}

		public int GetInt(string key, int defaultValue)
		{
			float value;
			return data.Config.TryGetValue(key, out value) ? (int)value : defaultValue;
		}

		public float GetFloat(string key, float defaultValue)
		{
			float value;
			return data.Config.TryGetValue(key, out value) ? value : defaultValue;
		}

		public RemoteConfigResource GetResource(string name)
		{
			RemoteConfigResource resource;
			resources.TryGetValue(name, out resource);
			return resource;
		}

		// The payloads are at hand: the operation succeeds a frame later.
		public ServiceOperation DownloadConfigPayloads(Action<ServiceOperation> callback)
		{
			ServiceOperation operation = new ServiceOperation();
			StandInRunner.Later(() =>
			{
				operation.IsSuccessful = true;
				if (callback != null)
				{
					callback(operation);
				}
			});
			return operation;
		}
	}
}
