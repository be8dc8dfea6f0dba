/*
 * Removes actions from an incoming change tree that duplicate or cancel what an existing tree
 * already holds. It walks both trees together and sets the added element's action to Nothing.
 * Temporary files are always cleared. An existing Modify or ModifyTimestampAndSize clears a
 * matching modification. Equal actions are cleared when the existing tree itself carries an
 * action. A Create that meets a Delete, or a Delete that meets a Create, is cleared. The callback
 * returns true for every element pair.
 */
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;

namespace Synchronization.ObserversCommon.Helpers
{
    public static class ChangesTreeSifter
    {
        public static void SiftChangesTree(IQuickFSTree addedTree, IQuickFSTree existingTree)
        {
            addedTree.BreadthFirstSearch(existingTree, (addedTreeElement, existingTreeElement) =>
            {
                // Temporary-extension files are neutralised before any comparison, even when the
                // existing tree has no counterpart for them.
                if (addedTreeElement.Name.EndsWith(IBardLocalPath.TemporaryFileExtension))
                {
                    addedTreeElement.QuickAction = QuickTreeAction.Nothing;
                    return true;
                }
                // With no counterpart in the existing tree, the added action is kept unchanged.
                if (existingTreeElement == null)
                    return true;
                switch (existingTreeElement.QuickAction)
                {
                    // An added Modify over an existing Modify jumps to the ModifyTimestampAndSize
                    // case and is cleared. Any other added action over an existing Modify is left
                    // for the later checks.
                    case QuickTreeAction.Modify:
                        if (addedTreeElement.QuickAction == QuickTreeAction.Modify)
                            goto case QuickTreeAction.ModifyTimestampAndSize;
                        break;

                    case QuickTreeAction.ModifyTimestampAndSize:
                        // An existing ModifyTimestampAndSize clears whatever action the added
                        // element carries.
                        addedTreeElement.QuickAction = QuickTreeAction.Nothing;
                        break;
                }

                // The tested action here belongs to the outer existingTree, not to the element.
                // Equal element actions are therefore cleared only when that tree's own action is
                // not Nothing.
                if (existingTreeElement.QuickAction == addedTreeElement.QuickAction &&
                    existingTree.QuickAction != QuickTreeAction.Nothing)
                {
                    addedTreeElement.QuickAction = QuickTreeAction.Nothing;
                }

                switch (existingTreeElement.QuickAction)
                {
                    // A Create against a pending Delete, or a Delete against a pending Create, is
                    // cleared on the added side only.
                    case QuickTreeAction.Delete:
                        if (addedTreeElement.QuickAction == QuickTreeAction.Create)
                        {
                            addedTreeElement.QuickAction = QuickTreeAction.Nothing;
                            break;
                        }

                        break;
                    case QuickTreeAction.Create:
                        if (addedTreeElement.QuickAction == QuickTreeAction.Delete)
                        {
                            addedTreeElement.QuickAction = QuickTreeAction.Nothing;
                            break;
                        }

                        break;
                }

                return true;
            });
        }
    }
}
