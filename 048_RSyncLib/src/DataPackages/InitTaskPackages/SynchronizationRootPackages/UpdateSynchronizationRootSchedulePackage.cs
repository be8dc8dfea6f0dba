/*
 * Request to change the schedule of one synchronization root by schedule name. The name string
 * follows the fields handled by SingleFileOperationPackage, both when read and when written.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages
{
    public class UpdateSynchronizationRootSchedulePackage : SingleFileOperationPackage
    {
        private string _schdeuldeName;

        public UpdateSynchronizationRootSchedulePackage(RawPackage package)
            : base(PackageTypes.UpdateSynchronizationRootSchedulePackage, package)
        {
            ThrowIfPackageTypeDiffers(package);

            // The name is read only after the base constructor has consumed its fields, matching
            // where GetRawPackage appends it.
            _schdeuldeName = package.ReadString();
        }

        public UpdateSynchronizationRootSchedulePackage(long fileId, string scheduleName)
            : base(PackageTypes.UpdateSynchronizationRootSchedulePackage, fileId)
        {
            _schdeuldeName = scheduleName;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = base.GetRawPackage();

            result.WriteString(_schdeuldeName);

            return result;
        }

        public string SchdeuldeName
        {
            get { return _schdeuldeName; }
        }
    }
}
