using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RSyncLib.DataPackages.InitTaskPackages.ReportingPackages
{
    /// <summary>
    /// Error-report message with the same layout as AddReportLogsPackageV2 under the
    /// AddErrorReportLogsPackageV3 type. The layout is the base message, client version, language,
    /// a log count, and then one size and name pair per log.
    /// </summary>
    public class AddReportLogsPackageV3 : BaseSendMessagePackage
    {
        public string ClientVersion { get; private set; }
        public string ClientLang { get; private set; }
        public int LogsCount { get; private set; }
        public int[] LogsSizes { get; private set; }
        public string[] LogsNames { get; private set; }

        public AddReportLogsPackageV3(RawPackage package)
            : base(package, PackageTypes.AddErrorReportLogsPackageV3)
        {
            ClientVersion = package.ReadString();
            ClientLang = package.ReadString();
            LogsCount = package.ReadInt32();
            // A negative count is rejected before any entry is read; a count of zero yields empty
            // size and name arrays.
            if (LogsCount < 0)
                throw new InvalidDataException("Invalid logs count.");
            var sizes = new List<int>();
            var names = new List<string>();
            for (var i = 0; i < LogsCount; i++)
            {
                sizes.Add(package.ReadInt32());
                names.Add(package.ReadString());
            }
            LogsSizes = sizes.ToArray();
            LogsNames = names.ToArray();
        }

        public AddReportLogsPackageV3(string message, string[] logNames, int[] logSizes, string clientVersion, string language)
            : base(message, PackageTypes.AddErrorReportLogsPackageV3)
        {
            // The count comes from logNames, so logSizes needs at least that many entries, or
            // indexing it in GetRawPackage throws IndexOutOfRangeException.
            LogsCount = logNames.Count();
            LogsSizes = logSizes;
            LogsNames = logNames;
            ClientVersion = clientVersion;
            ClientLang = language;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = base.GetRawPackage();
            result.WriteString(ClientVersion);
            result.WriteString(ClientLang);
            result.WriteInt32(LogsCount);
            // Sizes and names are interleaved per log, matching the reading loop, not written as
            // two separate arrays.
            for (var i = 0; i < LogsCount; i++)
            {
                result.WriteInt32(LogsSizes[i]);
                result.WriteString(LogsNames[i]);
            }
            return result;
        }
    }
}
