/*
 * Builds a fixed description of the running client: a constant version and product code, the
 * process bitness, and operating system fields read from Environment.OSVersion. Every value is set
 * once in the constructor and exposed through get-only properties. GlobalServersAddressing turns
 * it into the VersionInfo sent with the address request.
 */
using System;

namespace Communication.ClientVersion
{
    public class ProductClientVersion
    {
        public ProductClientVersion()
        {
            VersionNumber = new Version("1.0.0.0");
            ProductCodeString = "galraRix";
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this reports the
            // bitness of the process rather than of the machine.
            Architecture = IntPtr.Size == 8 ? "x64" : "x86";
            
            var os = Environment.OSVersion;
            switch (os.Platform)
            {
                case PlatformID.Win32S:
                case PlatformID.Win32Windows:
                case PlatformID.Win32NT:
                case PlatformID.WinCE:
                    {
                        Version OSversion = Environment.OSVersion.Version;
                        OperatingSystem = "windows";
                        OperatingSystemVersion = OSversion.ToString();
                        // For example, OS version 10.0.19045.0 gives "Windows/10.0.19045.0".
                        OperatingSystemString = $"Windows/{OSversion.Major}.{OSversion.Minor}.{OSversion.Build}.{OSversion.Revision}";
                        break;
                    }
                // On Unix and macOS only OperatingSystemString is set, so OperatingSystem and
                // OperatingSystemVersion stay null.
                case PlatformID.Unix:
                    {
                        OperatingSystemString = "UNIX";
                        break;
                    }
                case PlatformID.MacOSX:
                    {
                        OperatingSystemString = "MACOSX";
                        break;
                    }
                // Any other platform value makes the constructor throw, so no instance exists on
                // such a system.
                default:
                    throw new ArgumentException(nameof(OperatingSystemString));
            }
        }

        public Version VersionNumber { get; }

        public string ProductCodeString { get; }

        public string OperatingSystemString { get; }

        public string OperatingSystem { get; }

        public string OperatingSystemVersion { get; }

        public string Architecture { get; }
    }
}
