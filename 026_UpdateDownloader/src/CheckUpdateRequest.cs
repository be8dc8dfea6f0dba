/*
 * Builds the JSON body of an update check from the agent version passed in and from values read on
 * this machine when the object is constructed: a device identifier, the OS name, the OS version
 * and the OS bitness. The JsonProperty attributes fix the wire names, so renaming a property does
 * not change the payload.
 */
using Newtonsoft.Json;
using System;
using System.DirectoryServices;
using System.Linq;
using System.Security.Principal;


namespace UpdateDownloader
{
    public class CheckUpdateRequest
    {

        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }


        [JsonProperty(PropertyName = "deviceId")]
        public string DeviceId { get; set; }


        [JsonProperty(PropertyName = "system")]
        public string OperatingSystem { get; set; }


        [JsonProperty(PropertyName = "systemVersion")]
        public string SystemVersion { get; set; }


        [JsonProperty(PropertyName = "systemArchitecture")]
        public string SystemArchitecture { get; set; }

        public CheckUpdateRequest(string version)
        {
            Version = version;
            DeviceId = GetComputerSid();
            OperatingSystem = "Windows";
            SystemVersion = Environment.OSVersion.Version.ToString();
            // Bitness comes from the operating system, not the process, so a 32-bit agent on
            // 64-bit Windows still reports x64.
            SystemArchitecture = Environment.Is64BitOperatingSystem ? "x64" : "x86";
        }

        /// <summary>
        /// Reads objectSID from the first child of the local WinNT computer entry and returns the
        /// account-domain part of that SID, which identifies the machine rather than the account;
        /// it throws if the entry has no children.
        /// </summary>
        private string GetComputerSid()
        {
            var childSid = new SecurityIdentifier(
                (byte[])
                new DirectoryEntry($"WinNT://{Environment.MachineName},Computer")
                    .Children
                    .Cast<DirectoryEntry>()
                    .First()
                    .InvokeGet("objectSID"),
                0);
            return childSid.AccountDomainSid.ToString();
        }
    }
}
