// Replacement for JsonFx as bundled with the A* Pathfinding Project: the same static calls, handed on to Newtonsoft.Json. See README.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Pathfinding.Serialization.JsonFx
{
	public static class JsonReader
	{
		static readonly JsonSerializerSettings mSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		// Objects become Dictionary<string, object>, arrays object[], whole numbers int (long when too big), others double.
		public static object Deserialize(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			using (JsonTextReader reader = new JsonTextReader(new StringReader(value)) { DateParseHandling = DateParseHandling.None })
			{
				return ToPlain(JToken.ReadFrom(reader));
			}
		}

		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, mSettings);
		}

		static object ToPlain(JToken token)
		{
			if (token is JObject obj)
			{
				return obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
			}
			if (token is JArray array)
			{
				return array.Select(ToPlain).ToArray();
			}
			object value = ((JValue)token).Value;
			if (value is long number && number >= int.MinValue && number <= int.MaxValue)
			{
				return (int)number;
			}
			return value;
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value);
		}
	}
}
