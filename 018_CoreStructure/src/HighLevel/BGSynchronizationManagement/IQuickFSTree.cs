/*
 * Declares a tree of named path components in which each node carries an action and an optional
 * extra object. Nodes are added one name at a time, or as whole unrooted or rooted paths. They are
 * found by name or by path. They are visited by callback searches over one tree, or breadth-first
 * alongside another tree.
 */
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;

namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    public interface IQuickFSTree
    {
        string Name { get; }
        QuickTreeAction QuickAction { get; set; }
        object Extra { get; set; }



        /// <summary>
        /// Returns the added node, so callers can keep adding children under it.
        /// </summary>
        IQuickFSTree AddChild(string name, QuickTreeAction action = QuickTreeAction.None, object extra = null);
        IQuickFSTree GetChild(string name);

        void AddUnrootedPath(string path, QuickTreeAction action, object extra = null);
        void AddRootedPath(IBardLocalPath path, QuickTreeAction action, object extra = null);
        void PlainSearch(BreakableQuickTreeSearchAction callback);
        void BreadthFirstSearch(IQuickFSTree anotherTree, BreakableDoubleQuickTreeSearchAction callback);
        bool HasAtLeast(int minimumIncludedChildren);
        IQuickFSTree Find(IBardPath path);
    }
}
