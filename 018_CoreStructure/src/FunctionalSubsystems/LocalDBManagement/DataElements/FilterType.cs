namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    /// <summary>
    /// Stored as a byte, so values must stay within 0–255.
    /// </summary>
    public enum FilterType : byte
    {
        /// <summary>
        /// Zero, the default, means every path passes.
        /// </summary>
        NoFilter = 0,

        /// <summary>
        /// Defines filter where paths allowed through the filter are blacklisted, all other paths are allowed
        /// </summary>
        Deny = 1,

        /// <summary>
        /// Defines filter where paths allowed through the filter are whitelisted, all other paths are not allowed
        /// For instance if we wish to backup only a particular couple of directories in some drive, then we can define
        /// this type of filter with those directories whitelisted.
        /// Note. If there are two permit filters defining the subject selection of files on the same (local) workstation - the selection
        /// will be the UNION of the two filters.
        /// </summary>
        Permit = 2,
    }
}
