/*
 * Common.Logging factory adapter that opens one log file for appending in UTF-8 and passes that
 * single writer to every logger it creates. As a result, all named loggers write into the same
 * file.
 */
using Common.Logging;
using Common.Logging.Configuration;
using Common.Logging.Simple;
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace Dalnerix.SSO.Client.Diagnostics
{
    [Obfuscation(Exclude = true)]
    public class SimpleFileLogAdapter : AbstractSimpleLoggerFactoryAdapter
    {
        private readonly StreamWriter _streamWriter;

        public SimpleFileLogAdapter(NameValueCollection properties) : base(properties)
        {
            // Configuration must supply a non-empty "fileName" entry; only the first value is
            // used, and a missing or empty entry throws ArgumentNullException.
            var values = properties.GetValues("fileName");

            if (values == null || values.Length == 0 || string.IsNullOrEmpty(values[0]))
                throw new ArgumentNullException("fileName");

            var fileName = values[0];

            // Passing true appends to an existing file instead of overwriting it.
            this._streamWriter = new StreamWriter(fileName, true, Encoding.UTF8);
        }

        public SimpleFileLogAdapter(LogLevel level, bool showDateTime, bool showLogName, bool showLevel, string dateTimeFormat, string fileName) : base(level, showDateTime, showLogName, showLevel, dateTimeFormat)
        {
            this._streamWriter = new StreamWriter(fileName, true, Encoding.UTF8);
        }

        /// <summary>
        /// Each logger built here wraps the adapter's single writer rather than opening its own
        /// file.
        /// </summary>
        protected override ILog CreateLogger(string name, LogLevel level, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
        {
            return new SimpleFileLog(name, level, showLevel, showDateTime, showLogName, dateTimeFormat, _streamWriter);
        }
    }
}
