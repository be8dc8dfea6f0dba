/*
 * Reports, at Information level, that a local path holds an element whose type differs from the
 * one recorded in the database, quoting both paths in the message.
 */
using BaseStructures;
using GarraNia.Paths;

namespace JalraNia.HighLevelLogic.ErrorHandling.SynchronizationErrors
{
    class ElementOnLocalDriveHasDiffrentType : BackgroundError
    {
        public ElementOnLocalDriveHasDiffrentType(IBardLocalPath localPath, ISynchronizedElement elementInDatabase)
            : base(ErrorLevelFilter.Information, $"Element previously synchronized: {elementInDatabase.LocalPath.FullPath}. Element on local drive {localPath.FullPath}.")
        {
        }
    }
}
