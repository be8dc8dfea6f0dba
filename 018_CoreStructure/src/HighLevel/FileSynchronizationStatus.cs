namespace CoreStructure.HighLevel
{
    /// <remarks>Check: ChildElement is similar, only including folders/files instead of default/custom</remarks>
    public enum FileSynchronizationStatus
    {
        /// <summary>
        /// Value 1 is not defined, so stored or serialised numbers must not be shifted.
        /// </summary>
        NotIncluded = 0, // Folder or file is not included - other parents override the include/exclude setting. (If excluded, we do not show any info at all)
        Synchronized = 2 // Synchronized
    }
}
