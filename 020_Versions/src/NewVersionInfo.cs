/*
 * Holds whether a newer version needs an installer and that version's number.
 */
using System.Diagnostics.CodeAnalysis;

namespace Versions
{
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    public class NewVersionInfo
    {
        public bool IsInstallerRequired { get; set; }

        public string NewVersionNumber { get; set; }
    }
}
