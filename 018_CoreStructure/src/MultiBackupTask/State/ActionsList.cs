/*
 * Keeps backup actions in insertion order and, alongside, groups them by the pair of item id and
 * action identifier so that the latest action for a pair can be fetched. Add is the only member
 * that maintains this grouping, the file upload sublist and MaxActionIndex. It then gives the
 * action a reference back to this list and asks it to save its outcome. The internal Increment
 * methods raise the per-outcome tallies, and the remaining IList members pass straight through to
 * the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ApiControllers;
using CoreStructure.MultiBackupTask.State.Model;

namespace CoreStructure.MultiBackupTask.State
{
    using M = Model;

    public class ActionsList: IList<BackupAction>
    {
        private readonly List<BackupAction> _inner;

        public ActionsList()
        {
            this._inner = new List<BackupAction>();
        }

        /// <summary>
        /// Running tallies of completed actions by outcome. They are raised only through the
        /// Increment methods below and are never recomputed from the list contents.
        /// </summary>
        public int ActionsCompletedWithError = 0;
        public int ActionsCompletedWithWarning = 0;
        public int ActionsCompletedWithSuccess = 0;

        internal void IncrementErrors()
        {
            ActionsCompletedWithError++;
        }
        internal void IncrementWarnings()
        {
            ActionsCompletedWithWarning++;
        }
        internal void IncrementSuccesses()
        {
            ActionsCompletedWithSuccess++;
        }

        /// <summary>
        /// Composite lookup key: two keys are equal only when both the item id and the action
        /// identifier match, so lookups depend on the identifier type implementing Equals and
        /// GetHashCode consistently.
        /// </summary>
        private class ActionKey : IEquatable<ActionKey>
        {
            private readonly Guid _itemId;
            private readonly M.TransferInfo.IActionIdentifier _actionIdentifier;

            public ActionKey(BackupAction ba)
            {
                this._itemId = ba.ItemId;
                this._actionIdentifier = ba.ActionIdentifier;
            }

            public ActionKey(Guid itemId, M.TransferInfo.IActionIdentifier actionIdentifier)
            {
                this._itemId = itemId;
                this._actionIdentifier = actionIdentifier;
            }

            public override bool Equals(object? obj)
            {
                if (obj is ActionKey other) return this.Equals(other);
                return false;
            }

            public bool Equals(ActionKey? other)
            {
                return this._itemId == other._itemId && this._actionIdentifier.Equals(other._actionIdentifier);
            }

            /// <summary>
            /// Multiply-add hash combine in an unchecked context, so overflow wraps instead of
            /// throwing. Equal keys give equal hashes only if the identifier's hash agrees with its
            /// Equals.
            /// </summary>
            public override int GetHashCode()
            {
                int hash = 17;
                hash = hash * 23 + this._itemId.GetHashCode();
                hash = hash * 23 + this._actionIdentifier.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// -1 means no counted action has been added yet. Afterwards it holds the Index of the most
        /// recently added action whose type is not None or WaitingForTransfer.
        /// </summary>
        public int MaxActionIndex { get; private set; } = -1;
        public readonly IList<BackupAction> FileUploadActions = new List<BackupAction>();
        /// <summary>
        /// Each key maps to every added action sharing it, in the order they were added.
        /// </summary>
        private IDictionary<ActionKey, List<BackupAction>> _actionsLookup = new Dictionary<ActionKey, List<BackupAction>>();

        /// <summary>
        /// Returns null for an unknown key. If a type is given, it returns the latest action of
        /// that type, and falls back to the latest action of any type when none matches. For
        /// example, with [Upload, Verify] under one key, asking for Upload returns Upload, while
        /// asking for a type not present returns Verify.
        /// </summary>
        public BackupAction? GetLastAction(Guid itemId, M.TransferInfo.IActionIdentifier actionIdentifier, BackupAction.ActionType.TypeName? actionType)
        {
            var key = new ActionKey(itemId, actionIdentifier);
            if (_actionsLookup.TryGetValue(key, out var lookupResult))
            {
                if (actionType != null)
                {
                    var typeOption = lookupResult.LastOrDefault(a => a.Type.Name == actionType);
                    if (typeOption != null)
                        return typeOption;
                }

                // Cannot be empty here, because Add always appends the action right after creating
                // the key's list.
                return lookupResult.Last();
            }

            return null;
        }

        public BackupAction this[int index] { get => this._inner[index]; set => this._inner[index] = value; }
        public int Count => this._inner.Count;
        public bool IsReadOnly => ((ICollection<BackupAction>)this._inner).IsReadOnly;

        public void Add(BackupAction item)
        {
            var key = new ActionKey(item);

            if (!this._actionsLookup.ContainsKey(key))
            {
                _actionsLookup[key] = new List<BackupAction>();
            }

            this._inner.Add(item);
            // Actions of type None or WaitingForTransfer still go into the list and the lookup,
            // but they neither move MaxActionIndex nor join FileUploadActions.
            if (item.Type.Name != BackupAction.ActionType.TypeName.None && item.Type.Name != BackupAction.ActionType.TypeName.WaitingForTransfer)
            {
                this.MaxActionIndex = item.Index;
                if (item.Type.Name == BackupAction.ActionType.TypeName.FileUpload)
                {
                    this.FileUploadActions.Add(item);
                }
            }
            _actionsLookup[key].Add(item);
            // The back reference is set before the outcome call, so the action can already reach
            // this list when it saves its outcome.
            item.SetActionsList(this);
            // let action save and store its outcome
            item.EnsureOutcomeIsSavedInActionsList();
        }

        /// <summary>
        /// Empties only the ordered list; the lookup, FileUploadActions, MaxActionIndex and the
        /// counters keep their values.
        /// </summary>
        public void Clear()
        {
            ((ICollection<BackupAction>)this._inner).Clear();
        }

        public bool Contains(BackupAction item)
        {
            return ((ICollection<BackupAction>)this._inner).Contains(item);
        }

        public void CopyTo(BackupAction[] array, int arrayIndex)
        {
            ((ICollection<BackupAction>)this._inner).CopyTo(array, arrayIndex);
        }

        public IEnumerator<BackupAction> GetEnumerator()
        {
            return ((IEnumerable<BackupAction>)this._inner).GetEnumerator();
        }

        public int IndexOf(BackupAction item)
        {
            return ((IList<BackupAction>)this._inner).IndexOf(item);
        }

        /// <summary>
        /// Insert, Remove, RemoveAt and the indexer setter likewise change only the inner list, not
        /// the lookup or the upload sublist.
        /// </summary>
        public void Insert(int index, BackupAction item)
        {
            ((IList<BackupAction>)this._inner).Insert(index, item);
        }

        public bool Remove(BackupAction item)
        {
            return ((ICollection<BackupAction>)this._inner).Remove(item);
        }

        public void RemoveAt(int index)
        {
            ((IList<BackupAction>)this._inner).RemoveAt(index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)this._inner).GetEnumerator();
        }
    }
}
