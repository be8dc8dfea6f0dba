/*
 * Serializes WebSocketMessage envelopes to indented JSON with nulls omitted and sends each one as
 * a single complete UTF-8 text message. SendExceptionMessage builds an "exception" envelope around
 * an ExceptionContent and reuses the same path.
 */
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.Serialization;
using Newtonsoft.Json;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace WebSocketCommunication.Services
{
    public class WebSocketSender : IWebSocketSender
    {
        private readonly SerializationConfig _serializationConfig;

        public WebSocketSender(SerializationConfig serializationConfig)
        {
            _serializationConfig = serializationConfig;
        }

        public async Task SendTextMessage<T>(WebSocketMessage<T> message, WebSocket webSocket) where T : IContentMessage
        {
            var buffer = new byte[1024 * 4];
            // Null handling and formatting are set on the settings object taken from the injected
            // config right before each serialization.
            var serializationSetting = _serializationConfig.Settings;
            serializationSetting.NullValueHandling =
                NullValueHandling.Ignore;
            serializationSetting.Formatting = Formatting.Indented;
            var json = JsonConvert.SerializeObject(message, serializationSetting);
            buffer = Encoding.UTF8.GetBytes(json);
            // endOfMessage is true, so the whole JSON goes out as one message whatever its length.
            await webSocket.SendAsync(new ArraySegment<byte>(buffer, 0, buffer.Count()), WebSocketMessageType.Text,
                true, CancellationToken.None);
        }

        public async Task SendExceptionMessage(int exceptionContentCode,string exceprtionContentMessage,WebSocket webSocket)
        {
            var exceptionContent = new ExceptionContent(exceptionContentCode,exceprtionContentMessage);
            var exceptionMessage = new WebSocketMessage<ExceptionContent>("exception", exceptionContent);
            await this.SendTextMessage(exceptionMessage, webSocket);
        }


    }
}
