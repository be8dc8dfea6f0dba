/*
 * Creates or updates a schedule. After the name from the base it writes the content string and
 * then the schedule type string, and reads them back in that order. The constructor's type
 * parameter becomes ScheduleType.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.UserAccount
{
    public class UpdateOrCreateSchedulePackage : ScheduleRelatedPackage
    {
        public string Content { get; private set; }
        public string ScheduleType { get; private set; }

        public UpdateOrCreateSchedulePackage(RawPackage package) : base(PackageTypes.UpdateOrCreateSchedulePackage, package)
        {
            Content = package.ReadString();
            ScheduleType = package.ReadString();
        }

        public UpdateOrCreateSchedulePackage(string scheduleName, string content, string type) : base(PackageTypes.UpdateOrCreateSchedulePackage, scheduleName)
        {
            Content = content;
            ScheduleType = type;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage package = base.GetRawPackage();
            package.WriteString(Content);
            package.WriteString(ScheduleType);
            return package;
        }
    }
}
