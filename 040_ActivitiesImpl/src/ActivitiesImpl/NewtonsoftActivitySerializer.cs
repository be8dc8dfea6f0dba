/*
 * Converts activities to and from JSON through Newtonsoft with one settings object built in the
 * constructor: camel-case property names and enums written as strings. Subclasses change the
 * output by overriding the protected hooks. The constructor calls these hooks before any subclass
 * constructor body runs.
 */
using System.Collections.Generic;
using Activities;
using CoreStructure.Activities;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace ActivitiesImpl
{
    public class NewtonsoftActivitySerializer<T> : IActivitySerializer<T> where T : IActivity
    {
        private readonly JsonSerializerSettings _serializerSettings;


        public NewtonsoftActivitySerializer()
        {
            _serializerSettings = new JsonSerializerSettings
            {
                Converters = GetJsonConverters(),
                ContractResolver = GetContractResolver()
            };
        }


        protected virtual IContractResolver GetContractResolver()
        {
            return new DefaultContractResolver() { NamingStrategy = GetNamingStrategy() };
        }

        /// <summary>
        /// Returns a new instance on each call, so the converter and the contract resolver each get
        /// their own.
        /// </summary>
        protected virtual NamingStrategy GetNamingStrategy()
        {
            return new CamelCaseNamingStrategy();
        }

        protected virtual List<JsonConverter> GetJsonConverters()
        {
            return new List<JsonConverter>
            {
                new StringEnumConverter(GetNamingStrategy(), true),
            };
        }
        
        public T Deserialize(string serializedValue)
        {
            return JsonConvert.DeserializeObject<T>(serializedValue, _serializerSettings);
        }

        public string Serialize(T objectToSerialize)
        {
            return JsonConvert.SerializeObject(objectToSerialize, _serializerSettings);
        }
    }
}
