/*
 * A Collection<T> that records which items were added, removed or edited, so a caller can persist
 * only the differences. The InsertItem, RemoveItem and SetItem overrides update three HashSets,
 * and all three sets share one comparer. That comparer forwards to the virtual ItemEquals and
 * ItemGetHashCode, so a subclass can redefine which items the sets treat as the same. Items given
 * to the list constructors become the content without being marked as inserted, because the base
 * wraps the list rather than calling InsertItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Schedules.Helpers
{
    [Serializable]
    public class PersistenceCollection<T> : Collection<T>
    {
        /// <summary>
        /// Items added through InsertItem that have not since been removed or passed to
        /// SetIsChanged.
        /// </summary>
        private HashSet<T> _insertedItems;

        /// <summary>
        /// Items removed through RemoveItem. An item stays here even if it was inserted earlier in
        /// the same session.
        /// </summary>
        private HashSet<T> _removedItems;

        private HashSet<T> _changedItems;
        private IEqualityComparer<T> _equalityComparer;

        public HashSet<T> InsertedItems => _insertedItems;

        public HashSet<T> RemovedItems => _removedItems;

        public HashSet<T> ChangedItems => _changedItems;

        public PersistenceCollection()
        {
            CreateCollections();
        }

        public PersistenceCollection(IList<T> list) : base(list)
        {
            CreateCollections();
        }

        public void CreateCollections()
        {
            CreateCollections(new List<T>(), new List<T>(), new List<T>());
        }

        public void CreateCollections(IEnumerable<T> insertedItems, IEnumerable<T> removedItems, IEnumerable<T> changedItems)
        {
            // The comparer must exist before the sets, because each set takes it at construction.
            // Calling this method again replaces all three sets and drops earlier tracking.
            _equalityComparer = new EqualityComparer(this);
            _insertedItems = new HashSet<T>(insertedItems, _equalityComparer);
            _removedItems = new HashSet<T>(removedItems, _equalityComparer);
            _changedItems = new HashSet<T>(changedItems, _equalityComparer);
        }

        public PersistenceCollection(IList<T> list, IEnumerable<T> insertedItems, IEnumerable<T> removedItems, IEnumerable<T> changedItems)
            : base(list)
        {
            CreateCollections(insertedItems, removedItems, changedItems);
        }

        protected virtual bool ItemEquals(T x, T y)
        {
            return x.Equals(y);
        }

        protected virtual int ItemGetHashCode(T obj)
        {
            return obj.GetHashCode();
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);

            // An item inserted twice is recorded once, since set membership uses the shared
            // comparer.
            if (!_insertedItems.Contains(item))
            {
                _insertedItems.Add(item);
            }
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before the base removal, because afterwards this index points at
            // the next element.
            T item = this[index];

            base.RemoveItem(index);

            // Removal overrides earlier marks, so an item inserted and then removed ends up only
            // in the removed set.
            _removedItems.Add(item);

            if (_insertedItems.Contains(item))
                _insertedItems.Remove(item);

            if (_changedItems.Contains(item))
                _changedItems.Remove(item);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);

            // Only the new item is marked as changed; the item it replaced is not added to the
            // removed set.
            SetIsChanged(item, true);
        }

        /// <summary>
        /// Throws unless the item is in the list, and that check uses Collection.Contains with
        /// default equality, not ItemEquals. Either value also takes the item out of the inserted
        /// set. For example, calling this with false on a newly inserted item leaves it in neither
        /// set.
        /// </summary>
        public void SetIsChanged(T item, bool value)
        {
            if (Contains(item))
            {
                if (_insertedItems.Contains(item))
                {
                    _insertedItems.Remove(item);
                }

                if (!_changedItems.Contains(item))
                {
                    if (value)
                    {
                        _changedItems.Add(item);
                    }
                }
                else
                {
                    if (!value)
                    {
                        _changedItems.Remove(item);
                    }
                }
            }
            else
                throw new InvalidOperationException("Element not found exception.");
        }

        /// <summary>
        /// Forwards to the owning collection's virtual members, so a subclass's overrides take
        /// effect in all three tracking sets.
        /// </summary>
        [Serializable]
        public class EqualityComparer : IEqualityComparer<T>
        {
            private PersistenceCollection<T> _collection;

            public EqualityComparer(PersistenceCollection<T> collection)
            {
                _collection = collection;
            }

            public bool Equals(T x, T y)
            {
                return _collection.ItemEquals(x, y);
            }

            public int GetHashCode(T obj)
            {
                return _collection.ItemGetHashCode(obj);
            }
        }
    }
}
