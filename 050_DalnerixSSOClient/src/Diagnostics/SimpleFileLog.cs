/*
 * Common.Logging logger that formats each entry through the base class and writes it as one line
 * to a StreamWriter that it is given but does not create.
 */
using Common.Logging;
using Common.Logging.Simple;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Dalnerix.SSO.Client.Diagnostics
{
    [Obfuscation(Exclude = true)]
    internal class SimpleFileLog : AbstractSimpleLogger
    {
        private readonly StreamWriter _streamWriter;

        public SimpleFileLog(string logName, global::Common.Logging.LogLevel logLevel, bool showlevel, bool showDateTime, bool showLogName, string dateTimeFormat, StreamWriter streamWriter) : base(logName, logLevel, showlevel, showDateTime, showLogName, dateTimeFormat)
        {
            this._streamWriter = streamWriter;
        }
        protected override void WriteInternal(LogLevel level, object message, Exception exception)
        {
            // The adapter hands the same writer to every logger it creates, so locking on the
            // writer keeps lines from different threads from interleaving.
            lock (_streamWriter)
            {
                StringBuilder sb = new StringBuilder();
                FormatOutput(sb, level, message, exception);
                _streamWriter.WriteLine(sb.ToString());
                // Flushing after each line puts the entry in the file at once rather than when the
                // buffer fills.
                _streamWriter.Flush();
            }
        }
    }
}
