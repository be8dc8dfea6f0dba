/*
 * Base for packages that start with one message string, written right after the type and read
 * after the type check. Derived packages append their fields to the result of GetRawPackage and
 * read them after this constructor returns.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.ReportingPackages
{
    public abstract class BaseSendMessagePackage : DataPackage
    {
        private string _message;

        public BaseSendMessagePackage(RawPackage package, PackageTypes type)
            : base(type)
        {
            ThrowIfPackageTypeDiffers(package);

            _message = package.ReadString();
        }

        public BaseSendMessagePackage(string message, PackageTypes type)
            : base(type)
        {
            _message = message;
        }

        public string Message
        {
            get { return _message; }
        }

        internal override RawPackage GetRawPackage()
        {
            // A fresh package is started here, so derived types must call this method and then
            // append their fields, not build their own.
            RawPackage result = new RawPackage((ushort)PackageType);
            result.WriteString(_message);

            return result;
        }
    }
}
