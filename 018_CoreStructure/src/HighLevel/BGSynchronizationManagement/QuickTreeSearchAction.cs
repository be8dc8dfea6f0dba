/*
 * Callback invoked with one child node of a quick file-system tree.
 */
namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    public delegate void QuickTreeSearchAction(IQuickFSTree child);
}
