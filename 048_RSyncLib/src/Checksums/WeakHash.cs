namespace RSyncLib.Checksums
{
    /// <summary>
    /// WeakHash computes a weak rolling checksum of a stream of data (or a const buffer)
    /// using a rolling algorithm to be able to compute a hash in an advancing way as
    /// data is read in or fades while we search for matched contents.
    /// </summary>
    public class WeakHash
    {
        #region Hashing methods
        /// <summary>
        /// Returns the hash of the given buffer at given offset and count. All
        /// other data methods will end up using this method for doing the calculations.
        /// </summary>
        /// <param name="buffer">the buffer to compute the checksum for</param>
        /// <param name="offset">the offset of the start of the data to compute the checksum for</param>
        /// <param name="count">total number of bytes to consider for the checksum</param>
        /// <returns>the checksum of the given range</returns>
        public static uint ComputeHash(byte[] buffer, int offset, uint count)
        {
            // The sums are 16-bit, so they wrap modulo 65536. For example, the bytes {1,2} with a
            // count of 2 give s1=3 and s2=2*1+1*2=4, which returns 4*65536+3=262147.
            ushort s1 = 0;
            ushort s2 = 0;
            uint n = count;

            for (int i = offset; i < (offset + count); i++)
            {
                s1 += buffer[i];
                // The first byte is weighted by count and the last by 1, which is what lets
                // RollHash remove a byte.
                s2 += (ushort)(n-- * buffer[i]);
            }

            return (uint)((s1) + ((s2) * 65536));
        }

        /// <summary>
        /// Returns the hash of the given buffer. Uses ComputeHash(buffer, 0, length)
        /// </summary>
        /// <param name="buffer">the buffer to compute the checksum for</param>
        /// <returns>the checksum of the buffer</returns>
        public static uint ComputeHash(byte[] buffer)
        {
            return ComputeHash(buffer, 0, (uint)buffer.Length);
        }

        /// <summary>
        /// Roll hash a new byte in a given max-block size. Each byte that rotates outside
        /// the scope of this block is dropped, and a new byte added (instead of to oldHash) for
        /// calculating the new weak hash.
        /// </summary>
        /// <param name="oldHash">a previous weak hash</param>
        /// <param name="count">number of bytes to roll hash in</param>
        /// <param name="dropValue">the oldest byte value to drop</param>
        /// <param name="addValue">the newest byte value to add</param>
        /// <returns>newly calculated hash</returns>
        public static uint RollHash(uint oldHash, int count, byte dropValue, byte addValue)
        {
            ushort s1 = (ushort)(oldHash % 65536);
            ushort s2 = (ushort)(oldHash / 65536);
            s1 = (ushort)((s1 - dropValue) + addValue);
            // Removes count copies of the dropped byte and then adds the new s1, which keeps the
            // result equal to ComputeHash over the shifted window. The count must be the block
            // length.
            s2 = (ushort)((s2 - (count * dropValue)) + s1);
            return (uint)(s1 + (s2 * 65536));
        }
        #endregion
    }
}
