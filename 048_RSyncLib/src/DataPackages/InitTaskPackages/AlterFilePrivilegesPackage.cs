/*
 * Carries a group name and four read/write permission flags for one file, on top of the fields
 * SingleFileOperationPackage handles. The RawPackage constructor reads these fields after the base
 * constructor has consumed its part. GetRawPackage appends them after the base's output. Both must
 * therefore keep the order GroupName, GroupRead, GroupWrite, OthersRead, OthersWrite. Concrete
 * subclasses pick the package type.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages {
    public abstract class AlterFilePrivilegesPackage : SingleFileOperationPackage {
        public AlterFilePrivilegesPackage(PackageTypes packageType, RawPackage package)
            : base(packageType, package) {
            
            ThrowIfPackageTypeDiffers(package);
            // Each read first checks that enough payload is left, and throws
            // MalformedDataRecievedException if the package is too short.
            GroupName = package.ReadString();
            GroupRead = package.ReadBool();
            GroupWrite = package.ReadBool();
            OthersRead = package.ReadBool();
            OthersWrite = package.ReadBool();
        }

        public AlterFilePrivilegesPackage(
            PackageTypes packageType, long fileId, string groupName, 
            bool groupRead, bool groupWrite, bool othersRead, bool othersWrite,
            bool recursive) : base(packageType, fileId) {
            GroupName = groupName;
            GroupRead = groupRead;
            GroupWrite = groupWrite;
            OthersRead = othersRead;
            OthersWrite = othersWrite;
            Recursive = recursive;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage package = base.GetRawPackage();
            
            // A null or empty GroupName goes out as an empty string, so WriteString never gets
            // null. The receiver then sees an empty string, never null.
            if(string.IsNullOrEmpty(GroupName))
                package.WriteString(string.Empty);
            else
                package.WriteString(GroupName);
            package.WriteBool(GroupRead);
            package.WriteBool(GroupWrite);
            package.WriteBool(OthersRead);
            package.WriteBool(OthersWrite);

            return package;
        }


        public string GroupName { get; private set;}

        public bool GroupRead { get; private set; }

        public bool GroupWrite { get; private set; }

        public bool OthersRead { get; private set; }

        public bool OthersWrite { get; private set; }

        /// <summary>
        /// Recursive is not serialized here; it is set from the constructor argument.
        /// </summary>
        public bool Recursive { get; protected set; }
    }
}
