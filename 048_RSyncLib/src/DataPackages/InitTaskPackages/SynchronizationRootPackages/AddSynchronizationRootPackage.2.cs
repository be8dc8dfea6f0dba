namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages
{
    /// <summary>
    /// Holds the schedule name but does not serialize it, because each version decides whether and
    /// where it is written.
    /// </summary>
    public abstract class AddSynchronizationRootPackage : FileSynchronizationPackage
    {
        public string ScheduleName { get; protected set; }

        protected AddSynchronizationRootPackage(PackageTypes type, RawPackage package)
            : base(type, package)
        {
        }

        protected AddSynchronizationRootPackage(PackageTypes type, long fileId, string userSid, string scheduleName)
            : base(type, fileId, userSid)
        {
            ScheduleName = scheduleName;
        }
    }
}
