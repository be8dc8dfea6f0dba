/*
 * Each read of Settings builds a fresh Json.NET settings object, so callers may change it freely;
 * it writes camelCase names, enums as camelCase strings, skips reference loops and drops nulls.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;

namespace CoreStructure.Serialization
{
	public class SerializationConfig
	{
		public JsonSerializerSettings Settings
		{
			get => new JsonSerializerSettings
			{
				ContractResolver = new CamelCasePropertyNamesContractResolver(),
				Converters = new List<JsonConverter> { new StringEnumConverter(new CamelCaseNamingStrategy()) },
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
				NullValueHandling = NullValueHandling.Ignore
			};
		}
	}
}
