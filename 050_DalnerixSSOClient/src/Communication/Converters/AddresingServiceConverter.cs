/*
 * Reads a list of AddresingService entries nested inside a JSON object, at a token path fixed when
 * the converter is built. ReadJson loads the whole object, selects that path and copies the result
 * into a new List; writing does nothing.
 */
using System;
using System.Collections.Generic;
using Dalnerix.SSO.Client.Communication.Responses.SSO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dalnerix.SSO.Client.Communication.Converters
{
    public class AddresingServiceConverter : JsonConverter
    {
        private string _path;

        public AddresingServiceConverter(string path)
        {
            _path = path;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only the exact interface type IList<AddresingService> matches, not
            // List<AddresingService>.
            return (objectType == typeof(IList<AddresingService>));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // For path "data.services", {"data":{"services":[…]}} yields the array's items; a path
            // that selects nothing leaves ToObject called on null.
            return new List<AddresingService>(JObject.Load(reader).SelectToken(_path).ToObject<IList<AddresingService>>());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }
    }
}
