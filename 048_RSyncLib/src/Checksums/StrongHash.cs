using System.Security.Cryptography;

namespace RSyncLib.Checksums
{
    /// <summary>
    /// StrongHash computes the strong hash value of a given block
    /// </summary>
    public class StrongHash : System.IDisposable
    {
        /// <summary>
        /// One MD5 instance is created for each object, and it is not synchronized, so calls must
        /// not overlap.
        /// </summary>
        private MD5 md5Hash = MD5.Create();

        #region Public Interface
        /// <summary>
        /// Compute a strong hash for a const given (readonly) buffer.
        /// </summary>
        /// <param name="buffer">Data buffer to hash</param>
        /// <param name="offset">Data offset in bytes to start at</param>
        /// <param name="count">Length of the data to hash</param>
        /// <returns>Strong hash bytes values (size of MD5 hash = 16 bytes)</returns>
        public byte[] ComputeHash(byte[] buffer, int offset, int count)
        {
            return this.md5Hash.ComputeHash(buffer, offset, count);
        }

        public byte[] ComputeHash(byte[] buffer)
        {
            return this.md5Hash.ComputeHash(buffer, 0, buffer.Length);
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            this.md5Hash.Clear();
        }
        #endregion
    }
}
