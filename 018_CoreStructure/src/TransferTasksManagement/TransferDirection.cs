namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// Determines network traffic direction specific for a particular TT.
    /// </summary>
    public enum TransferDirection
    {
        /// <summary>
        /// Upload is the default value.
        /// </summary>
        Upload,
        Download
    }
}
