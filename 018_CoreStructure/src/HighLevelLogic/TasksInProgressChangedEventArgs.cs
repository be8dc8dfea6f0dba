/*
 * Immutable event data that reports how many operations are in progress. The constructor fixes the
 * count in a readonly field.
 */
using System;

namespace CoreStructure.HighLevelLogic
{
  [Serializable]
  public class TasksInProgressChangedEventArgs : EventArgs
  {
    readonly int _operationsCountInProgress;

    public int OperationsCountInProgress
    {
      get { return _operationsCountInProgress; }
    }

    public TasksInProgressChangedEventArgs(int operationsCountInProgress)
    {
      _operationsCountInProgress = operationsCountInProgress;
    }
  }
}
