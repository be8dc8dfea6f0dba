using System.Security.Principal;
using GetSystemInformation;

namespace Helpers
{
    /// <summary>
    /// The identities the program runs under: the current user's SID, read once, and the machine's
    /// id (the machine SID on Windows), as the system information reports it.
    /// </summary>
    public static class WindowsPrincipalHelper
    {
        static WindowsPrincipalHelper()
        {
            SecurityIdentifier = WindowsIdentity.GetCurrent().User;
        }

        public static SecurityIdentifier SecurityIdentifier { get; private set; }

        private static readonly ISystemInformation Information = new SimpleSystemInformation();

        public static string MachineSid => Information.GetInfo().DeviceId;
    }

    public static class SystemInformationExtensions
    {
        /// <summary>The name under which the computer is shown: the device's name.</summary>
        public static string ComputerName(this SystemInformation information) => information.DeviceName;
    }
}
