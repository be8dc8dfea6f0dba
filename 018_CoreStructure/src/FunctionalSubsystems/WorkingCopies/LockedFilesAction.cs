/*
 * Lists three choices for making working copies of locked files, numbered one to three.
 */
namespace CoreStructure.FunctionalSubsystems.WorkingCopies
{
    public enum LockedFilesAction
    {
        AlwaysDoWorkingCopy = 1,
        DoWorkingCopyIfVSSAwareWriters = 2,
        NeverDoWorkingCopy = 3
    }
}
