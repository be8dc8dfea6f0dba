/*
 * Requests SSN information with a package that holds only its type header; reading just checks the
 * type, and writing emits nothing else.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public class QuerySSNPackage : DataPackage
    {
        public QuerySSNPackage(RawPackage package) : base(PackageTypes.QuerySSNPackage)
        {
            // empty package besides header
            ThrowIfPackageTypeDiffers(package);
        }

        public QuerySSNPackage() : base(PackageTypes.QuerySSNPackage)
        { }

        /// <summary>
        /// The sid argument is ignored, so this builds the same empty package as the parameterless
        /// constructor.
        /// </summary>
        [Obsolete]
        public QuerySSNPackage(String sid) : base(PackageTypes.QuerySSNPackage)
        { }

        internal override RawPackage GetRawPackage()
        {
            return new RawPackage((UInt16)PackageType);
        }
    }
}
