/*
 * Asks to remove a schedule by name, using the ScheduleRelatedPackage layout with nothing added.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.UserAccount
{
    public class RemoveSchedulePackage : ScheduleRelatedPackage
    {
        public RemoveSchedulePackage(RawPackage package) : base(PackageTypes.RemoveSchedulePackage, package) { }

        public RemoveSchedulePackage(string scheduleName) : base(PackageTypes.RemoveSchedulePackage, scheduleName) { }
    }
}
