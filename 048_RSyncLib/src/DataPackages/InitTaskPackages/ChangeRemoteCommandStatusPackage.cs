/*
 * Reports a status update for the item with the given Id. It sends Id, status text, outcome text
 * and log size, read and written in that order, after a type check on receipt.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    public class ChangeRemoteCommandStatusPackage : DataPackage
    {
        public ChangeRemoteCommandStatusPackage(RawPackage package)
            : base(PackageTypes.ChangeRemoteCommandStatusPackage)
        {
            ThrowIfPackageTypeDiffers(package);

            Id = package.ReadInt64();
            Status = package.ReadString();
            Outcome = package.ReadString();
            LogSize = package.ReadUInt64();
        }

        public ChangeRemoteCommandStatusPackage(long id, string status, string outcome, ulong logSize)
            : base(PackageTypes.ChangeRemoteCommandStatusPackage)
        {
            Id = id;
            Status = status;
            Outcome = outcome;
            LogSize = logSize;
        }

        public string Status { get; private set; }
        public long Id { get; private set; }

        public string Outcome { get; private set; }
        public ulong LogSize { get; private set; }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort) PackageType);
            rawPackage.WriteInt64(Id);
            rawPackage.WriteString(Status);
            rawPackage.WriteString(Outcome);
            // WriteUInt64 takes a long, so LogSize is cast; the eight bytes stay the same and
            // ReadUInt64 restores the value. For example, ulong.MaxValue goes out as -1 and reads
            // back as ulong.MaxValue.
            rawPackage.WriteUInt64((long)LogSize);
            return rawPackage;
        }
    }
}
