using System;

namespace BackupManagement.SourceAccess.VSS
{
    /// <summary>
    /// Windows version checks of the shadow copy code; any other system is not higher than XP.
    /// </summary>
    internal static class WindowsVersioning
    {
        public static bool IsSystemHigherThanWindowsXP()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major >= 6;
        }
    }
}
