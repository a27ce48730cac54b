using System.Text.Json;
using System.Text.Json.Serialization;

namespace MelriLor.Core
{
	public static class JSON
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Converters = { new JsonStringEnumConverter() }
		};

		public static string Serialise(object obj)
		{
			return JsonSerializer.Serialize(obj, options);
		}

		public static T Deserialise<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
