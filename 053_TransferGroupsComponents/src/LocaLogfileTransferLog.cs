/*
 * Implements the transfer group log by forwarding each call to an NLog logger instead of writing a
 * log file. Most overloads write one Trace entry built from the event type and the id or message,
 * and they drop the file path and any details object. Only the overload that takes an event id
 * with ITransferEventDetails logs at Info or Warn, depending on the type. Close and Remove only
 * record that they were called. TransferStartedDetail is an event-details object that serializes a
 * transfer group id as XML.
 */
using System;
using System.Xml;
using GarraNia.Paths;
using CoreStructure.TransferTasksManagement;
using NLog;

namespace TransferGroupsComponents
{
    public class LocaLogfileTransferLog : ITransferGroupLog
    {
        private readonly ILogger _logger;

        private readonly LogLevel StandardLogLevel = LogLevel.Trace;

        public LocaLogfileTransferLog(ILogger logger)
        {
            _logger = logger;
        }

        public void Close()
        {
            _logger.Trace("{StandardLogLevel}", "LocaLogfileTransferLog.Close called");
        }

        public void Log(LogEventType type, IBardLocalPath transferingFile, String message, int detailLevel = 0)
        {
            _logger.Trace("{StandardLogLevel}", $"{type} - {message}");
        }

        public void Log(LogEventType type, String eventId, int detailLevel = 0)
        {
            _logger.Trace("{StandardLogLevel}", $"{type} - {eventId}");
        }

        public void Log(LogEventType type, Exception exc, int detailLevel = 0)
        {
            // This overload logs the exception object alone, without the event type.
            _logger.Trace("{StandardLogLevel exception}", exc);
        }

        public void Log(LogEventType type, string eventId, string details, int detailLevel = 0)
        {
            _logger.Trace("{StandardLogLevel}", $"{type} - {eventId} - {details}");
        }

        public void Log(LogEventType type, IBardLocalPath transferingFile, String eventId, string details, int detailLevel = 0)
        {
            _logger.Trace("{StandardLogLevel}", $"{type} - {eventId} - {details}");
        }

        public void Log(LogEventType type, IBardLocalPath transferingFile, String eventId, ITransferEventDetails details, int detailLevel = 0)
        {
            _logger.Trace("{StandardLogLevel}", $"{type} - {eventId}");
        }

        /// <summary>
        /// Message maps to Info, while Warning and Error both map to Warn; any other type logs a
        /// fixed text without the event id, and the details object is never used.
        /// </summary>
        public void Log(LogEventType type, String eventId, ITransferEventDetails details, int detailLevel = 0)
        {
            switch (type)
            {
                case LogEventType.Message:
                    _logger.Info("{message}", "Event: " + eventId);
                    break;
                case LogEventType.Warning:
                    _logger.Warn("{message}", "Event: " + eventId);
                    break;
                case LogEventType.Error:
                    _logger.Warn("{message}", "Event: " + eventId);
                    break;
                default:
                    _logger.Warn("{message}", "Unknown log event type");
                    break;

            }
        }

        public void LogTranslated(Exception e, IBardLocalPath localPath, int detailLevel = 0)
        {
            _logger.Trace("{message} {exception}", "Error", e);
        }

        public void Remove()
        {
            _logger.Trace("{message}", "LocaLogfileTransferLog.Remove called");
        }

    }

    internal class TransferStartedDetail : ITransferEventDetails
    {
        private Guid _transferGroup;

        public TransferStartedDetail(Guid transferGroup)
        {
            _transferGroup = transferGroup;
        }

        /// <summary>
        /// Writes a single transferGroup element holding the GUID in its default hyphenated
        /// 36-character form; the caller owns the writer and any enclosing element.
        /// </summary>
        public void Serialize(XmlTextWriter writer)
        {
            writer.WriteStartElement("transferGroup");
            writer.WriteValue(_transferGroup.ToString());
            writer.WriteEndElement();
        }
    }
}
