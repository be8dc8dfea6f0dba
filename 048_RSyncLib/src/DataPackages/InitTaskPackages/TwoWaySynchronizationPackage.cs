/*
 * Declares four two-way synchronization requests (add, attach, detach, remove) plus an update
 * request. Each one passes its own PackageTypes value and a file id to SingleFileOperationPackage
 * and adds no fields. The receiver therefore tells them apart by package type alone.
 */
namespace RSyncLib.DataPackages.InitTaskPackages
{
    public class AddTwoWaySynchronizationPackage : SingleFileOperationPackage
    {
        public AddTwoWaySynchronizationPackage(RawPackage package) : base(PackageTypes.AddTwoWaySynchronizationPackage, package)
        {
        }

        public AddTwoWaySynchronizationPackage(long fileId) : base(PackageTypes.AddTwoWaySynchronizationPackage, fileId)
        {
        }
    }

    public class AttachToTwoWaySynchronizationPackage : SingleFileOperationPackage
    {
        public AttachToTwoWaySynchronizationPackage(RawPackage package) : base(PackageTypes.AttachToTwoWaySynchronizationPackage, package)
        {
        }

        public AttachToTwoWaySynchronizationPackage(long fileId) : base(PackageTypes.AttachToTwoWaySynchronizationPackage, fileId)
        {
        }
    }

    public class DetachFromTwoWaySynchronizationPackage : SingleFileOperationPackage
    {
        public DetachFromTwoWaySynchronizationPackage(RawPackage package) : base(PackageTypes.DetachFromTwoWaySynchronizationPackage, package)
        {
        }

        public DetachFromTwoWaySynchronizationPackage(long fileId) : base(PackageTypes.DetachFromTwoWaySynchronizationPackage, fileId)
        {
        }
    }

    public class RemoveTwoWaySynchronizationPackage : SingleFileOperationPackage
    {
        public RemoveTwoWaySynchronizationPackage(RawPackage package) : base(PackageTypes.RemoveTwoWaySynchronizationPackage, package)
        {
        }

        public RemoveTwoWaySynchronizationPackage(long fileId) : base(PackageTypes.RemoveTwoWaySynchronizationPackage, fileId)
        {
        }
    }

    public class UpdatePackage : SingleFileOperationPackage
    {
        public UpdatePackage(RawPackage package) : base(PackageTypes.UpdatePackage, package)
        {
        }

        public UpdatePackage(long fileId) : base(PackageTypes.UpdatePackage, fileId)
        {
        }
    }
}
