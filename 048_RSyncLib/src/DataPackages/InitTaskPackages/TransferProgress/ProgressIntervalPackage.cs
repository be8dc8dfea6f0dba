/*
 * Sends an optional progress interval as a presence flag, followed by a 32-bit value only when one
 * is set. A null interval round-trips as null, because the writer emits just a false flag and the
 * reader then leaves Interval null. Zero is sent like any other value, with a true flag.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.TransferProgress {
    public class ProgressIntervalPackage : DataPackage {

        public int? Interval { get; private set; }
        public bool IntervalIncluded { get; private set; }

        public ProgressIntervalPackage(RawPackage package) : base(PackageTypes.ProgressIntervalPackage) {
            ThrowIfPackageTypeDiffers(package);

            IntervalIncluded = package.ReadBool();
            if (IntervalIncluded) {
                Interval = package.ReadInt32();
            } else {
                Interval = null;
            }
        }

        public ProgressIntervalPackage(int? interval) : base(PackageTypes.ProgressIntervalPackage) {
            IntervalIncluded = interval.HasValue;
            Interval = interval;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage package = new RawPackage((ushort)PackageType);
            package.WriteBool(IntervalIncluded);
            if (Interval.HasValue) {
                package.WriteInt32(Interval.Value);
            }
            return package;
        }
    }
}
