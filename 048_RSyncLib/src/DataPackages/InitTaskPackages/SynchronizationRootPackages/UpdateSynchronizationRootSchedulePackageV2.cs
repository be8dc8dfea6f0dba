/*
 * Request to change the schedule of one synchronization root by schedule Guid. The Guid is sent as
 * a string after the fields handled by SingleFileOperationPackage.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages
{
    public class UpdateSynchronizationRootSchedulePackageV2 : SingleFileOperationPackage
    {
        private Guid _schdeuldeGuid;

        public UpdateSynchronizationRootSchedulePackageV2(RawPackage package)
            : base(PackageTypes.UpdateSynchronizationRootSchedulePackageV2, package)
        {
            ThrowIfPackageTypeDiffers(package);

            Guid tmp;
            // An unparsable string leaves the Guid as Guid.Empty instead of throwing, while the
            // string is still consumed from the package.
            if (Guid.TryParse(package.ReadString(), out tmp)) _schdeuldeGuid = tmp;
        }

        public UpdateSynchronizationRootSchedulePackageV2(long fileId, Guid scheduleGuid)
            : base(PackageTypes.UpdateSynchronizationRootSchedulePackageV2, fileId)
        {
            _schdeuldeGuid = scheduleGuid;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = base.GetRawPackage();

            // Guid.ToString gives the default hyphenated form, which Guid.TryParse in the reading
            // constructor accepts.
            result.WriteString(_schdeuldeGuid.ToString());

            return result;
        }

        public Guid SchdeuldeGuid
        {
            get { return _schdeuldeGuid; }
        }
    }
}
