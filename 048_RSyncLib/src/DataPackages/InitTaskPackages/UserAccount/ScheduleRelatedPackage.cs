/*
 * Base for schedule packages. The raw constructor checks the package type, then reads the schedule
 * name string. GetRawPackage starts a fresh package with the type code and that name, which
 * subclasses extend by calling base first.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.UserAccount
{
    public abstract class ScheduleRelatedPackage : DataPackage
    {
        private string _scheduleName;

        public ScheduleRelatedPackage(PackageTypes type, RawPackage package) : base(type)
        {
            ThrowIfPackageTypeDiffers(package);

            this._scheduleName = package.ReadString();
        }

        public ScheduleRelatedPackage(PackageTypes type, string scheduleName) : base(type)
        {
            this._scheduleName = scheduleName;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage package = new RawPackage((ushort) PackageType);
            package.WriteString(ScheduleName);
            return package;
        }

        public string ScheduleName => _scheduleName;
    }
}
