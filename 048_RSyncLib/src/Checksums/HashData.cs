using System;

namespace RSyncLib.Checksums
{
    /// <summary>
    /// Contains the information for a single hashed block, the index of the block,
    /// the weak hash and the strong hash
    /// </summary>
    [Serializable]
    public class HashData
    {
        /// <summary>
        /// The layout is a 4-byte block number, a 4-byte weak hash and a 16-byte MD5 hash, 24 bytes
        /// in all.
        /// </summary>
        private const int InstanceSize = 4 + 4 + 16;
        public readonly int BlockNumber;
        public uint WeakHash;
        public byte[] StrongHash;

        /// <summary>
        /// Default, parameterless, constructor
        /// </summary>
        public HashData()
        {
            this.BlockNumber = 0;
            this.WeakHash = 0;
            this.StrongHash = null;
        }

        /// <summary>
        /// Constructor that initialises all the local variables
        /// </summary>
        /// <param name="blockNumber">Index of the block in the file</param>
        /// <param name="weakHash">Weak (uint) hash of the block</param>
        /// <param name="strongHash">Strong (byte[]) hash of the block</param>
        public HashData(int blockNumber, uint weakHash, byte[] strongHash)
        {
            this.BlockNumber = blockNumber;
            this.WeakHash = weakHash;
            this.StrongHash = strongHash;
        }

        /// <summary>
        /// Constructor that creates an instance of HashData from an array of bytes
        /// </summary>
        /// <param name="data">Array of bytes containg the HashData</param>
        /// <param name="startingOffset">index to start copying the data from in the array</param>
        public HashData(byte[] data, int startingOffset)
        {
            if (data.Length < startingOffset + InstanceSize)
                throw new IndexOutOfRangeException();
            // BitConverter uses the machine's byte order, so both sides must agree on endianness.
            this.BlockNumber = BitConverter.ToInt32(data, startingOffset);
            startingOffset += sizeof(int);
            this.WeakHash = BitConverter.ToUInt32(data, startingOffset);
            startingOffset += sizeof(uint);
            this.StrongHash = new byte[16];
            Array.Copy(data, startingOffset, this.StrongHash, 0, this.StrongHash.Length);
        }
        /// <summary>
        /// The block number is ignored, so equal content at different blocks compares equal, and
        /// the table deduplicates on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            HashData hashData = obj as HashData;
            // A non-HashData object is compared with reference equality.
            if (hashData == null) return base.Equals(obj);
            if (this.WeakHash != hashData.WeakHash) return false;
            // Both strong hashes must be set and of equal length, otherwise this throws.
            for (int i = 0; i < this.StrongHash.Length; i++)
            {
                if (this.StrongHash[i] != hashData.StrongHash[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The hash code is based on identity and does not agree with Equals, so instances are not
        /// suited to hash-keyed sets.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
