/*
 * Adds a new file name, as one length-prefixed string, to the fields of
 * SingleFileOperationPackage.
 */
namespace RSyncLib.DataPackages.InitTaskPackages
{
    public class ChangeFileNamePackage : SingleFileOperationPackage
    {

        private string _fileName;

        public ChangeFileNamePackage(RawPackage package) : base(PackageTypes.ChangeFileNamePackage, package) {

            // Read after the base constructor has consumed its fields, which matches GetRawPackage
            // appending the name to the base output.
            _fileName = package.ReadString();
        }

        public ChangeFileNamePackage(long fileId, string fileName)
            : base(PackageTypes.ChangeFileNamePackage, fileId) {
            _fileName = fileName;
        }


        internal override RawPackage GetRawPackage()
        {
            var rawPackage = base.GetRawPackage();
            rawPackage.WriteString(_fileName);
            return rawPackage;
        }

        public string FileName { get { return _fileName; } }
    }
}
