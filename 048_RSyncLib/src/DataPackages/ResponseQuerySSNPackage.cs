/*
 * Holds ResponseQuerySSNPackage, which sends two Guid arrays one after the other. It also holds
 * the RawPackage extension methods that encode such arrays, and RevisionsConflictedPackage, which
 * carries a single new-name string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages {
    public class ResponseQuerySSNPackage : DataPackage {
        public Guid[] PendingDbBackups { get; private set; }
        public Guid[] PendingFilesBackups { get; private set; }

        public ResponseQuerySSNPackage(RawPackage package) : base(PackageTypes.ResponseQuerySSNPackage) {
            ThrowIfPackageTypeDiffers(package);
            PendingDbBackups = package.ReadGuidArray();
            PendingFilesBackups = package.ReadGuidArray();
        }

        public ResponseQuerySSNPackage(IEnumerable<Guid> pendingDbBackups, IEnumerable<Guid> pendingFilesBackups) : base(PackageTypes.ResponseQuerySSNPackage) {
            // ToArray copies the sequences, so the package does not see later changes to them; a
            // null sequence throws ArgumentNullException.
            PendingDbBackups = pendingDbBackups.ToArray();
            PendingFilesBackups = pendingFilesBackups.ToArray();
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);

            rawPackage.WriteGuidArray(PendingDbBackups);
            rawPackage.WriteGuidArray(PendingFilesBackups);

            return rawPackage;
        }

    }
}

namespace RSyncLib.DataPackages {
    internal static class RawPackageExtensions {
        /// <summary>
        /// Writes an Int32 count, then each Guid as a length-prefixed 16-byte array, so two Guids
        /// take 4 + 2 * (4 + 16) = 44 bytes.
        /// </summary>
        public static void WriteGuidArray(this RawPackage rawPackage, Guid[] list) {
            rawPackage.WriteInt32(list.Length);
            foreach (var item in list) {
                rawPackage.WriteBytesArray(item.ToByteArray());
            }
        }

        public static Guid[] ReadGuidArray(this RawPackage rawPackage) {
            int length = rawPackage.ReadInt32();
            // A negative count is rejected. Each element goes through ReadBytesArray, and the Guid
            // constructor throws ArgumentException if an element is not exactly 16 bytes.
            if (length < 0) {
                throw new MalformedDataRecievedException("array length error");
            }
            List<Guid> result = new List<Guid>();

            for (int i = 0; i < length; i++) {
                result.Add(new Guid(rawPackage.ReadBytesArray()));
            }

            return result.ToArray();
        }
    }
}

namespace RSyncLib.DataPackages {
    /// <summary>
    /// Only used to allow revisions sync retrieve the conflicted file's new name to revisions-server
    /// </summary>
    public class RevisionsConflictedPackage : DataPackage {
        readonly string _newName;
        public string NewName { get { return _newName; } }

        public RevisionsConflictedPackage(string newName)
            : base(PackageTypes.ConflictedPackage) {
            _newName = newName;
        }

        /// <summary>
        /// Reads one length-prefixed string as the new name; the payload holds nothing else.
        /// </summary>
        public RevisionsConflictedPackage(RawPackage package)
            : base(PackageTypes.ConflictedPackage) {
            _newName = package.ReadString();
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteString(_newName);

            return rawPackage;
        }
    }
}
