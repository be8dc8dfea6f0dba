namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    /// <summary>
    /// Tells apart actions of one item; implementations define equality and hashing.
    /// </summary>
    public interface IActionIdentifier
    {
    }
}
