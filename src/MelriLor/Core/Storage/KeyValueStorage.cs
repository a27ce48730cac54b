using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace MelriLor.Core.Storage
{
	// Values by key, kept in <persistentDataPath>/profile.json (read at first use, written on Flush and at quit): one JSON
	// object of key -> number, bool or string.
	public static class KeyValueStorage
	{
		static Dictionary<string, object> values;

		static KeyValueStorage()
		{
			Application.quitting += Flush;
		}

		public static Value GetValue(string key, Value default_value)
		{
			object data;
			return Values.TryGetValue(key, out data) ? new Value(data) : default_value;
		}

		public static void SetValue(string key, Value value)
		{
			Values[key] = value.data;
		}

		public static void Flush()
		{
			File.WriteAllText(FilePath, JSON.Serialise(Values));
		}

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "profile.json"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					Load();
				}
				return values;
			}
		}

		static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
			{
				return;
			}

			foreach (var kv in JSON.Deserialise<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
			{
				switch (kv.Value.ValueKind)
				{
				case JsonValueKind.Number:
					values[kv.Key] = kv.Value.GetDouble();
					break;
				case JsonValueKind.String:
					values[kv.Key] = kv.Value.GetString();
					break;
				default:
					values[kv.Key] = kv.Value.ValueKind == JsonValueKind.True;
					break;
				}
			}
		}
	}
}
