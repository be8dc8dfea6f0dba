namespace CoreStructure.MSSqlServerBackup
{
  /// <summary>
  /// Flags for which earlier backup a task inherits from.
  /// </summary>
  public class TransactionLogBackupInheritance
  {
    //Task that will be executed after the completion of a transaction log backup
    public bool InheritsFromLastFullBackup { get; set; }
    public bool InheritsFromLastDifferentialBackup { get; set; }

    //Task that will be executed after the completion of a transaction log or alternating backup 
    public bool InheritsFromLastTransactionLogBackup { get; set; }


    /// <summary>
    /// True when at least one inheritance flag is set. All flags false means the task inherits
    /// nothing.
    /// </summary>
    public bool CheckIfAnyInheritanceExist()
    {
      return InheritsFromLastFullBackup || InheritsFromLastDifferentialBackup ||
             InheritsFromLastTransactionLogBackup;
    }
  }
}
