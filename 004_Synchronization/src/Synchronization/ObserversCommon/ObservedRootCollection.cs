/*
 * Stores observed roots keyed by local path and finds the root responsible for a given path.
 * DoExclusiveAction runs a delegate over the dictionary while holding the private lock object that
 * SynchronizationObject exposes.
 */
using System.Collections.Generic;
using GarraNia.Paths;
using Synchronization.ObserversCommon.Interfaces;

namespace Synchronization.ObserversCommon
{
    public class ObservedRootCollection<T>
        where T : class, IObservedRoot
    {
        private readonly Dictionary<IBardLocalPath, T> _collection;
        private readonly object _collectionLock = new object();

        public ObservedRootCollection()
        {
            _collection = new Dictionary<IBardLocalPath, T>();
        }

        /// <summary>
        /// The given dictionary is kept by reference and not copied, so later changes made to it
        /// outside show up here.
        /// </summary>
        public ObservedRootCollection(Dictionary<IBardLocalPath, T> collection)
        {
            _collection = collection;
        }

        public Dictionary<IBardLocalPath, T> Values => _collection;

        public object SynchronizationObject => _collectionLock;

        public void DoExclusiveAction(CollectionAction passage)
        {
            lock (_collectionLock)
            {
                passage.Invoke(_collection);
            }
        }

        /// <summary>
        /// An exact match is returned at once. Otherwise the deepest ancestor root wins, in any
        /// enumeration order: roots /a and /a/b give /a/b for /a/b/c. Null is returned when no root
        /// covers the path.
        /// </summary>
        public T GetRootForPath(IBardLocalPath localPath)
        {
            lock (_collection)
            {
                var r = default(T);
                foreach (var item in _collection.Values)
                {
                    if (item.LocalPath == localPath) return item;
                    else if (item.LocalPath.IsAncestorOf(localPath))
                    {
                        if (r == null || r.LocalPath.IsAncestorOf(item.LocalPath)) r = item;
                    }
                }

                return r;
            }
        }

        public delegate void CollectionAction(Dictionary<IBardLocalPath, T> collection);
    }
}
