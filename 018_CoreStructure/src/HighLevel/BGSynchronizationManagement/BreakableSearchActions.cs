/*
 * Declares bool-returning callbacks that tree searches call on one child or a pair of children.
 */
namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    public delegate bool BreakableQuickTreeSearchAction(IQuickFSTree child);
    public delegate bool BreakableDoubleQuickTreeSearchAction(IQuickFSTree firstTreeChild, IQuickFSTree secondTreeChild);
}
