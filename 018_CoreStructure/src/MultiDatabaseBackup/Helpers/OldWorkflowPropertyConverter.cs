/*
 * Json.NET converter that reads values of type T only. It loads the current JSON as an object,
 * serializes it back to text and deserializes that into T with JsonConvert defaults. Input that is
 * not a JSON object makes JObject.Load throw JsonReaderException, which yields null. CanWrite is
 * false, so writing never goes through this converter.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CoreStructure.MultiDatabaseBackup.Helpers
{
  public class OldWorkflowPropertyConverter<T> : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(T);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (!CanConvert(objectType)) throw new JsonSerializationException(string.Format("Invalid type \"{0}\"", objectType));
      try
      {
        var item = JObject.Load(reader);
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(item));
      }
      catch (JsonReaderException)
      {
        return null;
      }
    }
    public override bool CanWrite
    {
      get
      {
        return false;
      }
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      throw new NotSupportedException();
    }
  }
}
