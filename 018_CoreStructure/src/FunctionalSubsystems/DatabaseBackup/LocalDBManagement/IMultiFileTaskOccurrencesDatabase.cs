/*
 * Returns the latest occurrence time of a multi-file task as a nullable DateTime.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement
{
    public interface IMultiFileTaskOccurrencesDatabase
    {
        DateTime? GetLatestOccurreneOfMultiFileTask(long multiFileTaskId);
    }
}
