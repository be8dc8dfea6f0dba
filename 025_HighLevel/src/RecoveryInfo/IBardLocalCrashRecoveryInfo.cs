using System;
using System.Runtime.Serialization;
using CoreStructure.CrashRecovery;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using GarraNia.Paths;

namespace HighLevel.RecoveryInfo
{
    /// <summary>
    /// Local object crash recovery information.
    /// </summary>
    [Serializable]
    public abstract class IBardLocalCrashRecoveryInfo : IBardCrashRecoveryInfo
    {
        /// <summary>
        /// Source local path.
        /// </summary>
        private IBardLocalPath _localSourcePath;


        /// <summary>
        /// OptionalField: records saved without this value load as false.
        /// </summary>
        [OptionalField]
        private readonly bool _compressPackages;

        /// <summary>
        /// Same rule as compression: a record without this field loads with VSS not forced.
        /// </summary>
        [OptionalField]
        private readonly bool _forceVSS;

        /// <summary>
        /// Gets the value which signals that compress is in use.
        /// </summary>
        public bool CompressPackages
        {
            get { return _compressPackages; }
        }

        /// <summary>
        /// Gets the source local path.
        /// </summary>
        protected IBardLocalPath LocalSourcePath
        {
            get { return _localSourcePath; }
        }

        public bool ForceVSS
        {
            get { return _forceVSS; }
        }

        /// <summary>
        /// Constructor to initialize the crash recovery information object
        /// </summary>
        /// <param name="targetSubtreeHandle">Subtree handle of the target GarraNia element</param>
        /// <param name="localSourcePath">the local file system source path</param>
        protected IBardLocalCrashRecoveryInfo(ISynchronizationDatabaseSubtreeHandle targetSubtreeHandle, IBardLocalPath localSourcePath, bool compressPackages, bool forceVSS)
            : base(targetSubtreeHandle)
        {
            // The source path is required because recovery opens connections on it and compares it
            // against root paths.
            if (localSourcePath == null)
            {
                throw new ArgumentNullException("localSourcePath");
            }

            _localSourcePath = localSourcePath;            

            _compressPackages = compressPackages;
            _forceVSS = forceVSS;
        }
    }
}
