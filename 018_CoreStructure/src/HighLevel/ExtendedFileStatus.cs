/*
 * Immutable, serializable value that pairs a file's synchronization status with whether the file
 * is being processed now. A default instance holds the status type's default value and false.
 */
using System;
using CoreStructure.FunctionalSubsystems;

namespace CoreStructure.HighLevel
{
  [Serializable]
  public struct ExtendedFileStatus : IExtendedFileStatus
  {
    private FileSynchronizationStatus _synchronizationStatus;
    private bool _isBeingProcessed;

    public ExtendedFileStatus(FileSynchronizationStatus synchronizationStatus, bool isBeingProcessed)
    {
      _synchronizationStatus = synchronizationStatus;
      _isBeingProcessed = isBeingProcessed;
    }

    public FileSynchronizationStatus SynchronizationStatus => _synchronizationStatus;

    public bool IsBeingProcessed => _isBeingProcessed;
  }
}
