/*
 * Read-only, COM-visible view of one file version; IGalraRix.ListFileVersions returns an array of
 * these, each with an id, size, two dates and a main-version flag.
 */
using System;
using System.Runtime.InteropServices;

namespace galraRix.Api
{
    /// <summary>
    /// The file version interface
    /// </summary>
    [ComVisible(true)]
    [Guid("7C981E31-D6F4-4166-B36A-C512D6805718")]
    public interface IFileVersion
    {
        long Id { get; }
        long Size { get; }
        DateTime LocalModificationDate { get; }
        DateTime ServerCreationDate { get; }
        bool IsMainVersion { get; }
    }
}
