/*
 * Builds a tree of path segments in which each node carries a name, an action code and an optional
 * extra object, filled in by splitting paths into segments and walking or creating children along
 * them. Children live both in an ordered list, which is what gets serialized, and in a name
 * dictionary used for lookups. The name dictionary and the parent links are rebuilt after
 * deserialization. Traversal comes in three forms: over direct children, breadth-first with early
 * stop, and breadth-first paired by name with a second tree. Reading serialized data also accepts
 * an older `_included` flag in place of the action code.
 */
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace UsnJorunalReader.Exceptions
{
    [Serializable]
    class QuickFSTree : IQuickFSTree, ISerializable
    {
        /// <summary>
        /// Ordered child list and the only child store that is serialized; `_parent` and
        /// `_childrenByName` are restored from it in `OnAfterDeserialization`.
        /// </summary>
        private List<QuickFSTree> _tree = new List<QuickFSTree>();
        private string _name = string.Empty;
        [NonSerialized] private QuickFSTree _parent;
        /// <summary>
        /// Name index over `_tree`, kept in step by `AddChild` and rebuilt after deserialization;
        /// `GetChild` and `Find` go through it.
        /// </summary>
        [NonSerialized] private readonly Dictionary<string, QuickFSTree> _childrenByName = new Dictionary<string, QuickFSTree>();
        private int _quickAction;
        private object _extra;

        public string Name { get => _name;
            set { _name = value; }
        }

        public QuickTreeAction QuickAction {
            // `Enum.ToObject` does not validate, so a stored integer with no matching
            // `QuickTreeAction` member still converts.
            get => (QuickTreeAction)Enum.ToObject(typeof(QuickTreeAction), _quickAction);
            set { _quickAction = (int)value; }
        }
        public IEnumerable<QuickFSTree> Children => _tree;

        public int IncludedAmount
        {
            get
            {
                var counter = 0;
                // Counts this node and every descendant whose action is not None; the callback
                // always returns true, so the whole tree is visited.
                BreadthFirstSearch(fsTree =>
                {
                    if (fsTree.QuickAction != QuickTreeAction.None) counter++;
                    return true;
                });
                return counter;
            }
        }

        public object Extra { get => _extra;
            set => _extra = value; }

        /// <summary>
        /// For deserialisation purpose only
        /// </summary>
        public QuickFSTree()
        {

        }

        /// <summary>
        /// Only records the parent; the node is added to the parent's children by `AddChild`, not
        /// here.
        /// </summary>
        public QuickFSTree(string name, QuickFSTree parent, QuickTreeAction action = QuickTreeAction.None, object extra = null)
        {
            _name = name;
            _quickAction = (int)action;
            _parent = parent;
            _extra = extra;
        }

        public void PlainSearch(BreakableQuickTreeSearchAction callback)
        {
            foreach (var child in _tree)
            {
                if (!callback(child)) break;
            }
        }

        /// <summary>
        /// The queue starts with this node itself; a false return from the callback ends the whole
        /// traversal at once, not just that branch.
        /// </summary>
        public void BreadthFirstSearch(BreakableQuickTreeSearchAction callback)
        {
            var searchQueue = new Queue<IQuickFSTree>();
            searchQueue.Enqueue(this);
            while(searchQueue.Count != 0)
            {
                var currentTree = searchQueue.Dequeue();

                if (!callback(currentTree)) return;
                currentTree.PlainSearch(child =>
                {
                    searchQueue.Enqueue(child);
                    return true;
                });

            }
        }

        /// <summary>
        /// Pairs each node of this tree with the same-named node at the same position in
        /// `anotherTree`, or null when there is none. Once a node is paired with null, all its
        /// descendants are too. Nodes found only in `anotherTree` are never visited.
        /// </summary>
        public void BreadthFirstSearch(IQuickFSTree anotherTree, BreakableDoubleQuickTreeSearchAction callback)
        {
            var searchQueue = new Queue<KeyValuePair<IQuickFSTree, IQuickFSTree>>();
            searchQueue.Enqueue(new KeyValuePair<IQuickFSTree, IQuickFSTree>(this, anotherTree));
            while (searchQueue.Count != 0)
            {
                var branchPair = searchQueue.Dequeue();
                var currentTree = branchPair.Key;
                var secondTreeChild = branchPair.Value;

                if (!callback(currentTree, secondTreeChild)) return;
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

        public IQuickFSTree AddChild(string name)
        {
            return AddChild(name, QuickTreeAction.None, null);
        }

        public IQuickFSTree AddChild(string name, QuickTreeAction action, object extra = null)
        {
            var newChild = new QuickFSTree(name, this, action, extra);
            _tree.Add(newChild);
            // `Dictionary.Add` throws `ArgumentException` when a child with this name already
            // exists.
            _childrenByName.Add(name, newChild);
            return newChild;
        }

        public IQuickFSTree GetChild(string name)
        {
            if (_childrenByName.ContainsKey(name))
            {
                return _childrenByName[name];
            }
            return null;
        }

        /// <summary>
        /// Walks from `segments[startingFrom]` downward, creating missing nodes with action None.
        /// Only the final node gets `action`, overwriting any earlier value. `Extra` is replaced
        /// only when a non-null value is given. If no segments remain, `action` applies to this
        /// node itself.
        /// </summary>
        private void Include(string[] segments, QuickTreeAction action, int startingFrom, object extra = null)
        {
            var currentTree = this as IQuickFSTree;
            for (int i = startingFrom; i < segments.Length; i++)
            {
                var segment = segments[i];
                var child = currentTree.GetChild(segment);
                if (child == null)
                {
                    currentTree = currentTree.AddChild(segment, QuickTreeAction.None, null);
                    continue;
                }
                currentTree = child;
            }
            currentTree.QuickAction = action;
            if (extra != null)
                currentTree.Extra = extra;
        }

        public void AddUnrootedPath(string path, QuickTreeAction action, object extra = null)
        {
            if (path.EndsWith("~.ls")) return;
            // Example with `\` as separator: `"\docs\a.txt"` splits to `["", "docs", "a.txt"]`,
            // and starting at index 1 skips the leading empty segment, giving docs then a.txt.
            var pathSegments = path.Split(Path.DirectorySeparatorChar);
            Include(pathSegments, action, 1, extra);
        }

        public void AddRootedPath(IBardLocalPath path, QuickTreeAction action, object extra = null)
        {
            if (path.FullPath.EndsWith("~.ls")) return;
            var pathSegments = path.PathElements;
            // Starts at index 0, so every element of `PathElements` becomes a tree level.
            Include(pathSegments, action, 0, extra);
        }

        /// <summary>
        /// Breadth-first count of non-None nodes that stops as soon as the count reaches the
        /// minimum. For example, with 2 the traversal ends right after the second such node. A
        /// minimum of zero or less stops after the first node and returns true.
        /// </summary>
        public bool HasAtLeast(int minimumIncludedChildren)
        {
            var counter = 0;
            BreadthFirstSearch(currentTree =>
            {
                if (currentTree.QuickAction != QuickTreeAction.None) counter++;
                return counter < minimumIncludedChildren;
            });
            return counter >= minimumIncludedChildren;
        }

        /// <summary>
        /// Recurses up to the root before appending, so names come out root first. Each non-empty
        /// name is prefixed by the separator, and empty names are skipped. Example: `rootDir "C:"`,
        /// an unnamed root, then `a` and `b` gives `C:\a\b` with `\` as separator.
        /// </summary>
        public string GetFullPath(string rootDir = null)
        {
            StringBuilder sb = new StringBuilder();
            if (rootDir != null) sb.Append(rootDir);

            Action<QuickFSTree> GetFullPathRec = null;
            GetFullPathRec = currentTree =>
            {
                if (currentTree._parent != null)
                {
                    GetFullPathRec(currentTree._parent);
                }
                if (currentTree.Name != string.Empty)
                {
                    sb.Append(Path.DirectorySeparatorChar);
                    sb.Append(currentTree.Name);
                }
            };

            GetFullPathRec(this);
            return sb.ToString();
        }

        /// <summary>
        /// Children are written as the whole list and so serialize recursively; parent links and
        /// the name index are left out.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("_name", _name);
            info.AddValue("_tree", _tree);
            info.AddValue("_quickAction", _quickAction);
            info.AddValue("_extra", _extra);
        }

        /// <summary>
        /// Reads entries by name in whatever order they arrive. `infoFlags` stays 1 unless
        /// `_quickAction` is present, which decides whether the legacy mapping below applies.
        /// </summary>
        public QuickFSTree(SerializationInfo info, StreamingContext context)
        {
            var infoFlags = 1;
            var included = false;
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var value = enumerator.Current;
                switch (value.Name)
                {
                    case "_included":
                        included = (bool)value.Value;
                        break;
                    case "_name":
                        _name = (string)value.Value;
                        break;
                    case "_tree":
                        _tree = (List<QuickFSTree>)value.Value;
                        break;
                    case "_extra":
                        _extra = value.Value;
                        break;
                    case "_quickAction":
                        _quickAction = (int)value.Value;
                        infoFlags = 2;
                        break;
                }
            }
            // Data with no _quickAction maps the legacy _included flag. true becomes TakeStructureInfo,
            // and false or missing becomes None.
            if (infoFlags == 1)
            {
                _quickAction = included ? (int)QuickTreeAction.TakeStructureInfo : (int)QuickTreeAction.None;
            }
        }

        /// <summary>
        /// Runs after the fields are restored and relinks only this node's direct children. Each
        /// child's own callback handles its subtree. With duplicate names, only the first child
        /// goes into the index.
        /// </summary>
        [OnDeserialized]
        private void OnAfterDeserialization(StreamingContext context)
        {
            foreach (var child in _tree)
            {
                child._parent = this;
                if (!_childrenByName.ContainsKey(child.Name))
                    _childrenByName.Add(child.Name, child);
            }
        }

        /// <summary>
        /// Follows the segments from `path.Split()` downward from this node by name. It returns
        /// null at the first missing segment, and returns this node when there are no segments.
        /// </summary>
        public IQuickFSTree Find(IBardPath path)
        {
            var segments = path.Split();
            var tree = this as IQuickFSTree;
            for (int i = 0; i < segments.Length; i++)
            {
                var child = tree.GetChild(segments[i]);
                if (child != null) tree = child;
                else return null;
            }
            return tree;
        }

    }
}
