using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    /// <summary>
    /// Represents an abstract file filter definition.
    /// </summary>
    public interface IFileFilter
    {
        /// <summary>
        /// Determines if a file is allowed through the filter or not.
        /// </summary>
        /// <param name="path">The path to the file in question. This parameter is used in case of Whitelist or Blacklist handlers.</param>
        /// <param name="fileInfo">The file system information about the file in question. This parameter is used in case of File handler</param>
        bool Allow(IBardLocalPath path, IFSInfo fileInfo);

        /// <summary>
        /// Database ID of the filter.
        /// </summary>
        long Id { get; }

        /// <summary>
        /// Stored definition the filter is built from.
        /// </summary>
        FilterData FilterData { get; }
    }
}
