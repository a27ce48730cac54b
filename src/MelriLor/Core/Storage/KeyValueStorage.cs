using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace MelriLor.Core.Storage
{
	// Values by key, kept in <persistentDataPath>/profile.json: one JSON object of key -> number, bool or string.
	public static class KeyValueStorage
	{
		const string FileName = "profile.json";

		static Dictionary<string, object> values;
		static string loaded_folder;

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
			string json = JSON.Serialise(Values);
			File.WriteAllText(Path.Combine(loaded_folder, FileName), json);
		}

		// Read at first use, and again when the data folder changes (a new folder is a new device).
		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null || loaded_folder != Application.persistentDataPath)
				{
					Load();
				}
				return values;
			}
		}

		static void Load()
		{
			loaded_folder = Application.persistentDataPath;
			values = new Dictionary<string, object>();

			string path = Path.Combine(loaded_folder, FileName);
			if (!File.Exists(path))
			{
				return;
			}

			foreach (var kv in JSON.Deserialise<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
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
