/*
 * Json.NET converter that reads a polymorphic time-settings object by checking its "type" field,
 * creating the matching option class and letting the serializer fill the remaining properties.
 * Both sides of each comparison are put in camel case, so "BeginTime" and "beginTime" both select
 * BeginTimeOption. Writing turns the value into a JToken and emits it.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Schedules.Converters.ConversionHelpers;
using Schedules.Enums;
using Schedules.TimeSettings;

namespace Schedules.Converters.JsonConverters
{
    public class JsonTimeSettingsConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches T itself and any subclass, so registering it for the base option type covers
            // every concrete option.
            return (objectType == typeof(T)) || (objectType.IsSubclassOf(typeof(T)));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null yields a null option without reading any further.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // Loads the whole object first, so that "type" can be inspected before a concrete
            // class is chosen and a fresh reader over the same object can then populate it.
            var jsonObject = JObject.Load(reader);

            // Branches are checked in order and the first matching type name wins.
            if (jsonObject["type"].Value<string>().ToCamelCase() ==
                TimeSettingsType.BeginTime.ToString().ToCamelCase())
            {
                var result = new BeginTimeOption();
                serializer.Populate(jsonObject.CreateReader(), result);
                return result;
            }

            if (jsonObject["type"].Value<string>().ToCamelCase() ==
                TimeSettingsType.IntervalMinutes.ToString().ToCamelCase())
            {
                var result = new IntervalMinutesOption();
                serializer.Populate(jsonObject.CreateReader(), result);
                return result;
            }

            if (jsonObject["type"].Value<string>().ToCamelCase() ==
                TimeSettingsType.RepeatInterval.ToString().ToCamelCase())
            {
                var result = new RepeatIntervalOption();
                serializer.Populate(jsonObject.CreateReader(), result);
                return result;
            }

            if (jsonObject["type"].Value<string>().ToCamelCase() ==
                TimeSettingsType.IntervalActionLimit.ToString().ToCamelCase())
            {
                var result = new IntervalActionLimitOption();
                serializer.Populate(jsonObject.CreateReader(), result);
                return result;
            }

            // An unrecognized type name yields null rather than an exception.
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // JToken.FromObject uses default serializer settings rather than the serializer passed
            // in, then the token is written as is.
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
