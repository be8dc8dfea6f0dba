/*
 * Defines the shared exception and base class for the quick file-system trees. Subclasses supply
 * Name, Extra and a Children sequence, and the base builds traversal on top of them. PlainSearch
 * walks direct children and wraps enumeration failures in IterationException, the breadth-first
 * searches call PlainSearch on each dequeued node, and the counting members run on a breadth-first
 * search. Find and all mutating members depend on GetChild, AddChild and the other virtuals, which
 * throw NotSupportedException here. A tree is therefore read-only, with QuickAction None, unless a
 * subclass overrides them.
 */
using BaseStructures;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;
using System;
using System.Collections.Generic;

namespace Synchronization.PassiveObservers
{
    [Serializable]
    public class IterationException : Exception
    {
        protected IterationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Wraps a failure raised while obtaining or advancing a Children enumerator, so that
        /// iteration errors stay distinct from errors thrown by callbacks.
        /// </summary>
        public IterationException(Exception innerException) : base("Enumeration exception has occured in QuickFsTree", innerException) { }
        public IterationException(string message) : base(message) { }
    }

	public abstract class QuickFSTreeBase : IQuickFSTree
    {
        #region Properties

        public abstract IEnumerable<IQuickFSTree> Children { get; }
        /// <summary>
        /// Counts this node and every descendant whose QuickAction is not None. The callback never
        /// stops the search, so the whole tree is enumerated.
        /// </summary>
        public int IncludedAmount
        {
            get
            {
                int counter = 0;

                BreadthFirstSearch(fsTree =>
                {
                    if (fsTree.QuickAction != QuickTreeAction.None)
                    {
                        counter++;
                    }

                    return true;
                });

                return counter;
            }
        }

        #endregion

        #region Methods

        public abstract string GetFullPath(string rootDir = null);


        /// <summary>
        /// Stops the search as soon as the count reaches the minimum. With 2, the second included
        /// node makes the callback return false and the result is true. With 0 or less, the first
        /// node already stops the search and the result is true.
        /// </summary>
        public bool HasAtLeast(int minimumIncludedChildren)
        {
            int counter = 0;

            BreadthFirstSearch(currentTree =>
            {
                if (currentTree.QuickAction != QuickTreeAction.None)
                {
                    counter++;
                }

                if (counter < minimumIncludedChildren)
                    return true;

                return false;
            });

            return counter >= minimumIncludedChildren;
        }

	    /// <summary>
	    /// Only the enumerator calls are wrapped, so an exception thrown by callback propagates
	    /// unchanged. A false return from callback ends the walk early.
	    /// </summary>
	    public void PlainSearch(BreakableQuickTreeSearchAction callback)
	    {
		    IEnumerator<IQuickFSTree> enumerator;
		    try
		    {
			    enumerator = Children.GetEnumerator();
		    }
		    catch (Exception ex)
		    {
			    throw new IterationException(ex);
		    }

		    while (true)
		    {
			    bool hasNext;
			    try
			    {
				    hasNext = enumerator.MoveNext();
			    }
			    catch (Exception ex)
			    {
				    throw new IterationException(ex);
			    }

			    if (!hasNext)
				    return;

			    if (!callback(enumerator.Current))
				    return;
		    }
	    }

	    /// <summary>
	    /// The start node itself is passed to the callback first. Each node reaches the callback
	    /// before its children are enqueued, so returning false stops the search without
	    /// enumerating any further children.
	    /// </summary>
	    public void BreadthFirstSearch(BreakableQuickTreeSearchAction callback)
	    {
	        var searchQueue = new Queue<IQuickFSTree>();
		    searchQueue.Enqueue(this);

		    while (searchQueue.Count != 0)
		    {
			    IQuickFSTree nextTree = searchQueue.Dequeue();
			    if (!callback(nextTree))
				    return;

			    nextTree.PlainSearch(child =>
			    {
				    searchQueue.Enqueue(child);
				    return true;
			    });
		    }
	    }

	    /// <summary>
	    /// Walks this tree and pairs each node with the same-named child of its partner in
	    /// anotherTree. A child gets null when its partner is null or has no child of that name,
	    /// and all of its descendants then stay unpaired. A non-null anotherTree needs a GetChild
	    /// override.
	    /// </summary>
	    public void BreadthFirstSearch(IQuickFSTree anotherTree, BreakableDoubleQuickTreeSearchAction callback)
	    {
		    var searchQueue = new Queue<KeyValuePair<IQuickFSTree, IQuickFSTree>>();
		    searchQueue.Enqueue(new KeyValuePair<IQuickFSTree, IQuickFSTree>(this, anotherTree));
		    while (searchQueue.Count != 0)
		    {
			    var nextTrees = searchQueue.Dequeue();
			    var currentTree = nextTrees.Key;
			    var secondTreeChild = nextTrees.Value;

                if(!callback(currentTree, secondTreeChild))
                    return;

			    currentTree.PlainSearch(child =>
			    {
				    if (secondTreeChild == null || secondTreeChild.GetChild(child.Name) == null)
					    searchQueue.Enqueue(new KeyValuePair<IQuickFSTree, IQuickFSTree>(child, null));
				    else
					    searchQueue.Enqueue(new KeyValuePair<IQuickFSTree, IQuickFSTree>(child, secondTreeChild.GetChild(child.Name)));

				    return true;
			    });
		    }
	    }

        #endregion

        #region Finding Nodes

        /// <summary>
        /// Makes one GetChild call per path segment and returns null at the first missing segment.
        /// A path with no segments returns this node.
        /// </summary>
        public IQuickFSTree Find(IBardPath path)
        {
            string[] pathParts = path.Split();
            IQuickFSTree currentTree = this;

            for (int i = 0; i < pathParts.Length; i++)
            {
                IQuickFSTree next = currentTree.GetChild(pathParts[i]);
                if (next == null)
                    return null;

                currentTree = next;
            }

            return currentTree;
        }

        #endregion

        #region QuickFSTree Implementation

        public abstract string Name { get; }
        public abstract object Extra { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Default for read-only trees: every node counts as not included, and setting an action
        /// throws.
        /// </summary>
        public virtual QuickTreeAction QuickAction { get => QuickTreeAction.None; set => throw new NotSupportedException(); }

        public virtual IQuickFSTree GetChild(string name)
        {
            throw new NotSupportedException();
        }

        public virtual IQuickFSTree AddChild(string name, QuickTreeAction action = QuickTreeAction.None, object extra = null)
        {
            throw new NotSupportedException();
        }

        public virtual void AddUnrootedPath(string path, QuickTreeAction action, object extra = null)
        {
            throw new NotSupportedException();
        }

        public virtual void AddRootedPath(IBardLocalPath path, QuickTreeAction action, object extra = null)
        {
            throw new NotSupportedException();
        }

	    #endregion
    }
}
