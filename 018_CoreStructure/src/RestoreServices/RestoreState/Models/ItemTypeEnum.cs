namespace CoreStructure.RestoreServices.RestoreState.Models
{
    /// <summary>
    /// Kind of item being restored.
    /// </summary>
    public enum ItemTypeEnum
    {
        Database,
        File
    }
}
