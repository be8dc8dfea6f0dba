/*
 * Header-only keep-alive package. The reading constructor chains to the empty one and then checks
 * the tag.
 */
namespace RSyncLib.DataPackages
{
	public class PingPackage : DataPackage
	{

		public PingPackage() : base(PackageTypes.PingPackage)
		{
		}

		public PingPackage(RawPackage package) : this()
		{
			ThrowIfPackageTypeDiffers(package);
		}

		internal override RawPackage GetRawPackage() => new RawPackage((ushort)PackageTypes.PingPackage);
    }
}
