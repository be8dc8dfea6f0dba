/*
 * Shared string constants naming the client executable and its folder, the Windows service
 * executable and its folder, the program data folder, the version config file, a local port and an
 * API path.
 */
namespace Constants
{
    public static class Constants
    {
        public const string ClientFolderName = "Client";
        public const string ClientEntryPoint = "Dalnerix IBARD.exe";
        public const string ServiceName = "IBARDService";
        public const string ProgramDataFolderName = "Dalnerix IBARD";
        public const string VersionConfigName = "version.config";
        public const string ClientExeName = "Dalnerix IBARD";
        /// <summary>
        /// The port is kept as a string, so callers needing a number must parse it.
        /// </summary>
        public const string Port = "8248";
        public const string StartParamsApiEndpoint = "/api/backup/schedules/run";
        public const string ServiceDirectory = "Agent";
        public const string ServiceFileName = "IBARDService.exe";
    }
}
