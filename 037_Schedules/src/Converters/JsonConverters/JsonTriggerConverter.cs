/*
 * Json.NET converter that picks the concrete Trigger subclass (daily, weekly, monthly or events)
 * from the camel-case "type" field, creates it and lets the serializer populate its properties.
 * The "type" value it reads is the one Trigger.StringType writes, so the TriggerType names and
 * this mapping must stay in step. Writing converts the value to a JToken and emits it unchanged.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Schedules.AppTriggers;
using Schedules.Converters.ConversionHelpers;
using Schedules.Enums;

namespace Schedules.Converters.JsonConverters
{
    public class JsonTriggerConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Applies to T and every subclass of it.
            return (objectType == typeof(T)) || (objectType.IsSubclassOf(typeof(T)));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // Buffers the object so the type field can be read before a concrete instance exists.
            var jsonObject = JObject.Load(reader);

            if (jsonObject["type"].Value<string>().ToCamelCase() ==
                TriggerType.Daily.ToString().ToCamelCase())
            {
                var result = new DailyTrigger();
                // Populate reads a new reader over the buffered object into the chosen instance;
                // for example, {"type":"daily","daysInterval":2} gives a DailyTrigger with
                // DaysInterval 2.
                serializer.Populate(jsonObject.CreateReader(), result);
                return result;
            }

            if (jsonObject["type"].Value<string>().ToCamelCase() ==
                TriggerType.Weekly.ToString().ToCamelCase())
            {
                var result = new WeeklyTrigger();
                serializer.Populate(jsonObject.CreateReader(), result);
                return result;
            }

            if (jsonObject["type"].Value<string>().ToCamelCase() ==
                TriggerType.Monthly.ToString().ToCamelCase())
            {
                var result = new MonthlyTrigger();
                serializer.Populate(jsonObject.CreateReader(), result);
                return result;
            }

            if (jsonObject["type"].Value<string>().ToCamelCase() ==
                TriggerType.Events.ToString().ToCamelCase())
            {
                var result = new EventsTrigger();
                serializer.Populate(jsonObject.CreateReader(), result);
                return result;
            }

            // An unknown type name yields null.
            return null;
        }

        /// <summary>
        /// Explicitly enables WriteJson for this converter.
        /// </summary>
        public override bool CanWrite => true;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Serializes with default settings, so the output carries the JsonProperty names,
            // including the read-only "type" property from Trigger.
            var t = JToken.FromObject(value);

            if (t.Type != JTokenType.Object)
            {
                t.WriteTo(writer);
            }
            else
            {
                var o = (JObject)t;
                o.WriteTo(writer);
            }
        }
    }
}
