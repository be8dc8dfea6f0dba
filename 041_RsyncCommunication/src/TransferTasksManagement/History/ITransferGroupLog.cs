/*
 * Defines three severity levels and the log contract for a transfer group. Entries can carry a
 * local file path, an event id, free text, an exception or self-serializing details. Each Log
 * overload takes an optional detailLevel that defaults to 0. The contract also offers Close and
 * Remove for the log itself, and PrepareSummary to produce an ITransferLogSummary.
 */
using System;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;

namespace RsyncCommunication.TransferTasksManagement.History
{
    public enum LogEventType
    {
        Message,
        Warning,
        Error
    }

    public interface ITransferGroupLog
    {
        void Close();

        void Remove();

        void Log(LogEventType type, IBardLocalPath transferingFile, string message, int detailLevel = 0);

        void Log(LogEventType type, string eventId, int detailLevel = 0);

        void Log(LogEventType type, Exception e, int detailLevel = 0);

        void Log(LogEventType type, string eventId, string details, int detailLevel = 0);

        void Log(LogEventType type, IBardLocalPath transferingFile, string eventId, string details, int detailLevel = 0);

        /// <summary>
        /// The details object is an ITransferEventDetails, which writes itself through an
        /// XmlTextWriter.
        /// </summary>
        void Log(LogEventType type, IBardLocalPath transferingFile, string eventId, ITransferEventDetails details,
            int detailLevel = 0);

        void Log(LogEventType type, string eventId, ITransferEventDetails details, int detailLevel = 0);

        void LogTranslated(Exception e, IBardLocalPath localPath, int detailLevel = 0);

        ITransferLogSummary PrepareSummary();
    }
}
