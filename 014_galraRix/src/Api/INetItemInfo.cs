using System;
using System.IO;
using System.Runtime.InteropServices;

namespace galraRix.Api
{
    /// <summary>
    /// The net item information
    /// </summary>
    [ComVisible(true)]
    [Guid("6A448E26-2F50-4E35-AEE6-E7DDE41CF2F1")]
    public interface INetItemInfo
    {
        /// <summary>
        /// Shared by files and folders, as returned by ListSubNetFolderItems.
        /// </summary>
        string FullPath { get; }
        /// <summary>
        /// Whether the item is stored encrypted.
        /// </summary>
        bool Encryption { get; }
        /// <summary>
        /// Uses System.IO file attribute flags, so several flags can be set at once.
        /// </summary>
        FileAttributes Attributes { get; }

        DateTime CreationTime { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is versioned.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is versioned; otherwise, <c>false</c>.
        /// </value>
        bool IsVersioned { get; }
    }
}
