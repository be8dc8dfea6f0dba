/*
 * Sends an event name and a JSON-serialized payload to the remote side as one message package. The
 * payload is serialized with the settings given at construction and must come out as a JSON
 * object.
 */
using RsyncCommunication.Actions;
using Communication.PublicApi;
using RSyncLib;
using System;
using RSyncLib.DataPackages;
using System.Linq;
using Newtonsoft.Json;
using NLog;

namespace MSSqlServerBackup.Remote.Actions
{
    public class SendKafkaMessageRemoteAction : RSyncRemoteAction
    {
        private readonly string _eventString;
        private readonly object _content;
        private readonly JsonSerializerSettings _serializationSettings;

        public SendKafkaMessageRemoteAction(Helpers.ILoggedUserContext userContext, ILogger logger,
            string eventString,
            object content,
            JsonSerializerSettings serializationSettings) : base(userContext, logger)
        {
            _eventString = eventString;
            _content = content;
            _serializationSettings = serializationSettings;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            string serializedContent = GetSerializedContent();

            stream.SendPackage(new KafkaMessagePackage(_eventString, serializedContent));
        }

        private string GetSerializedContent()
        {
            // Without content, a null payload string is sent rather than the JSON text null.
            if (_content == null)
            {
                return null;
            }

            string result = JsonConvert.SerializeObject(_content, _serializationSettings);

            // Rejects anything that does not serialize to an object: a list gives [1,2] and a
            // plain string gives a quoted string, so both throw here.
            if (result[0] != '{' || result.Last() != '}')
            {
                throw new Exception("Invalid content. Serialized content must be json object");
            }

            return result;
        }
    }
}
