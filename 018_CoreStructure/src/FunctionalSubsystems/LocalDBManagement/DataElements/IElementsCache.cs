using System.Collections.Generic;
using BaseStructures;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    /// <summary>
    /// Lookup view built by GetAllElementBelowCached; when created without caching, lookups of
    /// paths it lacks throw instead of returning false.
    /// </summary>
    public interface IElementsCache
    {
        /// <summary>
        /// Tries to retrieve indexed element. Given path must be a remote path representing a synchronized element
        /// </summary>
        /// <param name="elementInDB">Element data</param>
        bool TryGetElementData(IBardVisualRemotePath remotePathToElement, out ISynchronizedElement elementInDB);

        /// <summary>
        /// Tries to retrieve indexed element. Given path must be a local path representing a synchronized element
        /// </summary>
        /// <param name="elementInDB">Element data</param>
        bool TryGetElementData(IBardLocalPath localPathToElement, out ISynchronizedElement elementInDB);

        /// <summary>
        /// Despite the Try prefix, this returns a sequence, not a bool; callers should expect an
        /// empty result when there are no children.
        /// </summary>
        IEnumerable<ISynchronizedElement> TryGetChildElements(IBardLocalPath localPath);

        /// <summary>
        /// Get all indexed remote paths in this cache
        /// </summary>
        IEnumerable<IBardVisualRemotePath> GetRemotePaths();

        /// <summary>
        /// Get all indexed local paths in this cache
        /// </summary>
        IEnumerable<IBardLocalPath> GetLocalPaths();
    }
}
