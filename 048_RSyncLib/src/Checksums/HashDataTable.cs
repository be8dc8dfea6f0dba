using System.Collections.Generic;

namespace RSyncLib.Checksums
{
    /// <summary>
    /// HashDataTable is a collection of HashData entries (see <seealso cref="HashData"/> class).
    /// It presents dictionary with key=weak hashcode, value=HashData
    /// </summary>
    /// <remarks><b>Note:</b> This is implemented as a dictionary of list of HashData entries. This is due to
    /// the possibility of collision when using weak-hash algorithm</remarks>
    public class HashDataTable
    {
        #region Private Variables
        // Implement the hash table as a Dictionary of <key=uint, value=HashEntry> - HashEntry will be a list
        // since there is a chance for multiple blocks have the same weak hash value
        // so considerations regarding collision on the weak hash value will be taken care of
        private IDictionary<uint, List<HashData>> table =
            new Dictionary<uint, List<HashData>>(); // key=weakhash, value=strongHash


        // Implements a mapping from the block number to the weak hash
        // NOTE: Needed for updating the hash table
        private IDictionary<int, uint> blockNumberToWeakHash = new Dictionary<int, uint>();
        #endregion

        #region Private Helper Methods
        /// <summary>
        /// Add a HashData item to the collection.
        /// </summary>
        /// <param name="entry">HashData to add, see also <seealso cref="HashData"/></param>
        private void Add(HashData entry)
        {
            // Verify if the weak hash is already available in the collection
            List<HashData> entryList;
            // A block whose weak and strong hash equal an existing entry is not added again,
            // although its block number is still mapped.
            this.table.TryGetValue(entry.WeakHash, out entryList);
            if (entryList == null)
            {   // ok, weak hash is missing, add it along with its list
                entryList = new List<HashData>();
                entryList.Add(entry);
                this.table.Add(entry.WeakHash, entryList);
            }
            else
            {   // weak hash exists, add entry to the list
                // Note that it is possible that the same hash data will already have been added to the list
                // this is due to the fact that the same block hash data may exist even though this block
                // index is different (e.g. when sequence drop merged on destination)
                if (!entryList.Contains(entry))
                {
                    entryList.Add(entry);
                }
            }

            // Update the lookup table
            this.blockNumberToWeakHash[entry.BlockNumber] = entry.WeakHash;

        }
        #endregion
        #region Public Interface
        /// <summary>
        /// Add an array of several HashData items to the collection.
        /// </summary>
        /// <param name="entryList">Group of HashData objects to add, see also <seealso cref="HashData"/></param>
        public void Add(HashData[] entryList)
        {
            foreach (HashData entry in entryList)
            {
                Add(entry);
            }
        }

        /// <summary>
        /// Add a collection of HashData items to the collection.
        /// </summary>
        /// <param name="entryList">Collection of HashData objects to add, see also <seealso cref="HashData"/></param>
        public void Add(System.Collections.Generic.ICollection<HashData> entryList)
        {
            foreach (HashData entry in entryList)
            {
                Add(entry);
            }
        }

        /// <summary>
        /// Verifies if a certain weak hash value is available as a key in the collection.
        /// </summary>
        /// <param name="weakHash">integer containing the weak hash value to check</param>
        /// <returns>true if the weakhash exists</returns>
        public bool Contains(uint weakHash)
        {
            return this.table.ContainsKey(weakHash);
        }

        /// <summary>
        /// Indexed HashData collection
        /// </summary>
        /// <param name="weakHash">value of key (weak-hash)</param>
        /// <returns>HashData object for given weak-hash (key)</returns>
        public List<HashData> this[uint weakHash]
        {
            // Throws KeyNotFoundException for an unknown hash, so callers should check Contains
            // first.
            get { return this.table[weakHash]; }
        }

        /// <summary>
        /// For a given entry, check if available in the collection. If we find the entry, return it else return null.
        /// </summary>
        /// <param name="entry">HashData object to look for</param>
        /// <returns>HashData object available in collection</returns>
        public HashData GetEntry(HashData entry)
        {
            List<HashData> entryList;
            this.table.TryGetValue(entry.WeakHash, out entryList);
            if (entryList != null)
            {
                int index = entryList.IndexOf(entry);
                if (index != -1)
                {
                    return entryList[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Remove a set of entries from the collection.
        /// </summary>
        /// <param name="eIndex">block index to start removal from (included in removal)</param>
        public void RemoveLowerEntries(int eIndex)
        {
            // make sure to delete entries from a given index and lower
            for (int i = eIndex; i >= 0; i--)
            {
                uint wHash;
                // Stops at the first unmapped block, so a gap ends the removal early.
                if (!this.blockNumberToWeakHash.TryGetValue(i, out wHash)) return;
                // All hash entries in this point and below need to be deleted
                this.blockNumberToWeakHash.Remove(i);
                // Only the entries of this block are dropped; the bucket goes once it is empty.
                List<HashData> entryList;
                if (this.table.TryGetValue(wHash, out entryList))
                {
                    entryList.RemoveAll(e => e.BlockNumber == i);
                    if (entryList.Count == 0) this.table.Remove(wHash);
                }
            }
        }

        /// <summary>
        /// Clears the entire collection.
        /// </summary>
        public void Clear()
        {
            // Only the bucket table is cleared, while the mapping from block number to hash keeps
            // its entries.
            this.table.Clear();
        }

        /// <summary>
        /// Returns the number of items in collection.
        /// </summary>
        public int Count
        {
            // This counts distinct weak hashes, not blocks.
            get { return this.table.Count; }
        }
        #endregion
    }
}
