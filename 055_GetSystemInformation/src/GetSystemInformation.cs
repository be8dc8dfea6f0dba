/*
 * Collects a description of the running machine into a SystemInformation object, picking a probing
 * route from the platform reported by Environment.OSVersion. Windows values come from WMI with a
 * registry fallback, from the local WinNT directory entry and from the current Windows identity.
 * macOS and Linux values come from shell commands run through GetProcessOutput, whose text output
 * is then sliced by known markers. On Unix, GetMacID is tried first, and an empty result is taken
 * to mean Linux, where hostnamectl supplies the machine ID and OS name.
 */
namespace GetSystemInformation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.DirectoryServices;
    using System.Globalization;
    using System.Linq;
    using System.Management;
    using System.Security.Principal;
    using System.Text;
    using Microsoft.Win32;
    using Newtonsoft.Json;

    /// <summary>
    /// Holds the two values that GetLinuxInformation slices out of hostnamectl output.
    /// </summary>
    internal class Linux
    {
        public string MachineID { get; set; }
        public string OperatingSystem { get; set; }
    }

    /// <summary>
    /// Each call builds a new SystemInformation, so no state is kept between calls.
    /// </summary>
    public class InformationsOS : IInformationOS
    {
        public SystemInformation GetInformations()
        {
            var infos = new SystemInformation();
            // Reflects the OS bitness, not the process's, so a 32-bit process on 64-bit Windows
            // still reports "x64".
            infos.SystemArchitecture = Environment.Is64BitOperatingSystem ? "x64" : "x86";
            infos.DeviceName = Environment.MachineName;

            var os = Environment.OSVersion;
            var ver = Environment.OSVersion.Version;
            var platform = os.Platform;


            switch (platform)
            {
                case PlatformID.Win32Windows: //Windows 95
                case PlatformID.Win32S:       //Windows 3.1
                case PlatformID.WinCE:        //Windows CE
                case PlatformID.Win32NT:      //NT should work
                    var win = GetFriendlyName();

                    // Removes every occurrence of the vendor word, then the first remaining
                    // character (the space), so a caption "Microsoft Windows 10 Pro" becomes
                    // "Windows 10 Pro".
                    if (win.StartsWith("Microsoft"))
                    {
                        win = win.Replace("Microsoft", "");
                        win = win.Remove(0, 1);
                    }
                    infos.SystemName = win;
                    // The numeric version from Environment.OSVersion, kept separate from the
                    // friendly name above.
                    infos.SystemVersion = ver.ToString();
                    infos.System = "Windows";
                    infos.DeviceId = this.GetMachineSid();
                    infos.UserId = this.GetUserSid();
                    infos.Lang = this.GetLanguage();

                    break;
                case PlatformID.MacOSX: //Mac
                    infos.SystemName = $"macOS {this.GetMacFriendlySystemVersionName()}";
                    infos.SystemVersion = this.GetVersionMacOs();
                    infos.System = "macOS";
                    infos.DeviceId = this.GetMacID();
                    infos.UserId = this.GetMacUserSid();
                    infos.Lang = this.GetLanguage();

                    break;
                case PlatformID.Unix: // Can be Mac or Linux
                    infos.DeviceId = this.GetMacID();

                    // An empty UUID is treated as Linux; this branch leaves SystemVersion, UserId
                    // and Lang null and stores hostnamectl's OS name in System.
                    if (string.IsNullOrEmpty(infos.DeviceId))
                    {
                        infos.SystemName = $"Linux";
                        var linuxInfo = this.GetLinuxInformation();
                        infos.DeviceId = linuxInfo.MachineID;
                        infos.System = linuxInfo.OperatingSystem;
                    }
                    else
                    {
                        infos.SystemName = $"macOS {this.GetMacFriendlySystemVersionName()}";
                        infos.SystemVersion = this.GetVersionMacOs();
                        infos.System = "macOS";
                        infos.UserId = this.GetMacUserSid();
                        infos.Lang = this.GetLanguage();
                    }

                    break;
                default:
                    // Any other platform aborts the whole call instead of returning partial data.
                    throw new ArgumentException("OperatingSystemString");
            }

            return infos;
        }


        /// <summary>
        /// Runs ioreg through sh and extracts the value after the IOPlatformUUID key, e.g. the line
        /// "IOPlatformUUID" = "ABC-123" yields ABC-123; output without the key yields an empty
        /// string.
        /// </summary>
        private string GetMacID()
        {
            const string argument = "-c \"ioreg -rd1 -c IOPlatformExpertDevice | awk \'/IOPlatformUUID/\'\"";

            var result = this.GetProcessOutput(argument);
            var markerIndex = result.IndexOf("\"IOPlatformUUID\" = \"");
            if (markerIndex < 0)
            {
                return string.Empty;
            }

            var startIndex = markerIndex + "\"IOPlatformUUID\" = \"".Length;
            // The length runs from just after the opening quote up to the last quote in the output,
            // and the result is then trimmed.
            var length = result.LastIndexOf('"') - startIndex;
            return result.Substring(startIndex, length).Trim();
        }

        /// <summary>
        /// Looks up the login name with id -un, then asks dsmemberutil for that user's SID and
        /// returns its trimmed output.
        /// </summary>
        private string GetMacUserSid()
        {
            const string userNameArgument = "-c \"id -un\"";

            var userNameResult = this.GetProcessOutput(userNameArgument).Trim();
            // Wraps the name in single quotes for sh and replaces each embedded quote with '\'' so
            // the name reaches dsmemberutil as one literal argument, e.g. o'neil becomes
            // 'o'\''neil'.
            var quotedUserName = "'" + userNameResult.Replace("'", "'\\''") + "'";

            var sidArgument = $"-c \"dsmemberutil getsid -U {quotedUserName}\"";

            var sidResult = this.GetProcessOutput(sidArgument);
            return sidResult.Trim();
        }

        private string GetVersionMacOs()
        {
            const string argument = "-c \"sw_vers -productVersion\"";
            var result = this.GetProcessOutput(argument);
            return result.Trim();
        }

        /// <summary>
        /// Finds the license-agreement line in Setup Assistant's English license file, keeps the
        /// text after its last "macOS " and shortens it at the end with substr; the result follows
        /// "macOS " in SystemName.
        /// </summary>
        private string GetMacFriendlySystemVersionName()
        {
            const string argument = "-c \"awk \'/SOFTWARE LICENSE AGREEMENT FOR macOS/\' \'/System/Library/CoreServices/Setup Assistant.app/Contents/Resources/en.lproj/OSXSoftwareLicense.rtf\' | awk -F 'macOS ' '{print $NF}' | awk '{print substr($0, 0, length($0)-1)}'\"";
            var result = this.GetProcessOutput(argument);
            return result.Trim();
        }

        /// <summary>
        /// Slices hostnamectl output by its labels, so it depends on "Operating System" coming
        /// before "Kernel" and "Machine ID" before "Boot ID".
        /// </summary>
        private Linux GetLinuxInformation()
        {
            const string argument = "-c \"hostnamectl\"";

            var result = this.GetProcessOutput(argument);
            // Skips the label plus one character (the colon); the slice runs up to the next label
            // and is trimmed.
            var indexOSStart = result.IndexOf("Operating System") + ("Operating System".Length + 1);
            var indexOSCount = result.IndexOf("Kernel") - indexOSStart;

            var indexMachineIDStart = result.IndexOf("Machine ID") + ("Machine ID".Length + 1);
            var indexMachineIDCount = result.IndexOf("Boot ID") - indexMachineIDStart;
            var operatingSystem = result.Substring(indexOSStart, indexOSCount).Trim();
            var machOsId = result.Substring(indexMachineIDStart, indexMachineIDCount).Trim();

            return new Linux
            {
                OperatingSystem = operatingSystem,
                MachineID = machOsId,
            };
        }


        /// <summary>
        /// Falls back from the WMI caption to the registry ProductName and then to "Unknown", so
        /// the caller never gets null or empty.
        /// </summary>
        private string GetFriendlyName()
        {
            var name = this.GetOSName();
            if (string.IsNullOrEmpty(name))
            {
                name = this.GetOSNameFromRegistry();
            }

            return string.IsNullOrEmpty(name)
              ? "Unknown"
              : name;
        }

        private string GetOSName()
        {
            try
            {
                // Takes the Caption of the first Win32_OperatingSystem instance; any WMI failure
                // becomes null, which triggers the registry fallback.
                return new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get().Cast<ManagementObject>()
                  .Select(x => x.GetPropertyValue("Caption")).FirstOrDefault()?.ToString();
            }
            catch
            {
                return null;
            }
        }


        private string GetOSNameFromRegistry()
        {
            try
            {
                // Opens the 64-bit view explicitly so a 32-bit process reads the native key rather
                // than the WOW64-redirected one.
                using (var rootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var regKey = rootKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    return regKey?.GetValue("ProductName")?.ToString();
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads objectSID of the first child of the local WinNT computer entry and returns only
        /// its account domain part, e.g. S-1-5-21-a-b-c-500 gives S-1-5-21-a-b-c.
        /// </summary>
        private string GetMachineSid()
        {
            var dir = new DirectoryEntry($"WinNT://{Environment.MachineName},Computer");
            var firstChild = dir.Children.Cast<DirectoryEntry>().First();
            var objectSid = firstChild.InvokeGet("objectSID");
            var childSid = new SecurityIdentifier((byte[])objectSid, 0);
            return childSid.AccountDomainSid.ToString();
        }

        /// <summary>
        /// Returns the current Windows user's SID string, or null if the identity cannot be read.
        /// </summary>
        private string GetUserSid()
        {
            try
            {
                using (var wid = WindowsIdentity.GetCurrent())
                {
                    return wid.User?.Value;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private string GetLanguage()
        {
            // Uses the culture the OS was installed with, not the current user's or thread's
            // culture.
            var ci = CultureInfo.InstalledUICulture;
            return ci.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Expects the argument to include -c and the quoted command; waits for sh to exit, then
        /// returns all standard output, while redirected standard error is never read.
        /// </summary>
        private string GetProcessOutput(string argument)
        {
            var startInfo = new ProcessStartInfo("sh", argument)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                UserName = Environment.UserName,
            };

            var sb = new StringBuilder();

            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                sb.Append(process.StandardOutput.ReadToEnd());
            }

            return sb.ToString();
        }
    }
}
