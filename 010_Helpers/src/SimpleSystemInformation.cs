using System;
using GetSystemInformation;

namespace Helpers
{
    /// <summary>
    /// The operating system's information, read once from the system and then reused.
    /// </summary>
    public class SimpleSystemInformation : ISystemInformation
    {
        private readonly Lazy<SystemInformation> _information = new Lazy<SystemInformation>(() => new InformationsOS().GetInformations());

        public SystemInformation GetInfo() => _information.Value;
    }
}
