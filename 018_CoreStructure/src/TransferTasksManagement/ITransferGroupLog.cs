/*
 * Logs transfer group events through seven Log overloads. Each takes a LogEventType and a detail
 * level that defaults to 0, and they vary in path, event id, text, ITransferEventDetails or
 * exception. LogTranslated takes an exception together with a local path.
 */
using System;
using GarraNia.Paths;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferGroupLog
    {
        void Close();
        void Remove();
        void Log(LogEventType type, IBardLocalPath transferingFile, string message, int detailLevel = 0);
        void Log(LogEventType type, string eventId, int detailLevel = 0);
        void Log(LogEventType type, Exception e, int detailLevel = 0);
        void Log(LogEventType type, string eventId, string details, int detailLevel=0);
        void Log(LogEventType type, IBardLocalPath transferingFile, string eventId, string details, int detailLevel=0);
        void Log(LogEventType type, IBardLocalPath transferingFile, string eventId, ITransferEventDetails details, int detailLevel=0);
        void Log(LogEventType type, string eventId, ITransferEventDetails details, int detailLevel=0);
        void LogTranslated(Exception e, IBardLocalPath localPath, int detailLevel=0);
    }
}
