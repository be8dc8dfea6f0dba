/*
 * Extends the file synchronization package with a schedule name, set by the field-based
 * constructor; the raw-package constructor passes everything to the base and reads nothing extra.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages {
	public abstract class AddSynchronizationRootPackage: FileSynchronizationPackage {
		public string ScheduleName { get; set; }

		public AddSynchronizationRootPackage(PackageTypes packageType, RawPackage package) : base(packageType, package) { }

		public AddSynchronizationRootPackage(PackageTypes packageType, long fileId, string userSid, string scheduleName)
			: base(packageType, fileId, userSid) {
			ScheduleName = scheduleName;
        }
	}

}
