/*
 * Error-report message that also carries the sizes of the agent and service logs, plus the client
 * version and language. BaseSendMessagePackage handles the message string first. After it come two
 * Int32 sizes and then two strings, in the same order on read and write.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.ReportingPackages
{
    public class AddReportLogsPackage : BaseSendMessagePackage
    {
        private int _logAgentSize;
        private int _logServiceSize;
        private string _clientVersion;
        private string _clientLang;

        public int LogAgentSize
        {
            get { return _logAgentSize; }
        }

        public int LogServiceSize
        {
            get { return _logServiceSize; }
        }

        public string ClientVersion
        {
            get { return _clientVersion; }
        }

        public string ClientLang
        {
            get { return _clientLang; }
        }

        public AddReportLogsPackage(RawPackage package)
            : base(package, PackageTypes.AddErrorReportLogsPackage)
        {
            // The read order here (agent size, service size, version, language) must match the
            // write order in GetRawPackage, or every later field is misread.
            _logAgentSize = package.ReadInt32();
            _logServiceSize = package.ReadInt32();
            _clientVersion = package.ReadString();
            _clientLang = package.ReadString();
        }

        public AddReportLogsPackage(string message, int agentLogSize, int serviceLogSize, string clientVersion, string language)
            : base(message, PackageTypes.AddErrorReportLogsPackage)
        {
            _logAgentSize = agentLogSize;
            _logServiceSize = serviceLogSize;
            _clientVersion = clientVersion;
            _clientLang = language;
        }

        internal override RawPackage GetRawPackage()
        {
            // The base output already holds the type and message, so these fields are appended
            // after the message, where the reading constructor expects them.
            RawPackage result = base.GetRawPackage();
            result.WriteInt32(_logAgentSize);
            result.WriteInt32(_logServiceSize);
            result.WriteString(_clientVersion);
            result.WriteString(_clientLang);
            return result;
        }
    }
}
