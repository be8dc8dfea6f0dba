/*
 * Wraps one stored recovery record's row id together with a delete callback, so the holder can
 * remove that record at most once through Remove.
 */
using CoreStructure.CrashRecovery;

namespace CrashRecoveryLib
{
    internal class CrashRecoveryInfoHandle : ICrashRecoveryInfoHandle
    {
        #region Constructors

        internal CrashRecoveryInfoHandle(DeleteById deleter, long id)
        {
            _deleter = deleter;
            _id = id;
        }

        #endregion

        #region ICrashRecoveryInfoHandle Members

        /// <summary>
        /// The unchecked cast keeps only the low 32 bits of the stored 64-bit row id.
        /// </summary>
        public int Id => (int)_id;

        #endregion

        #region Public methods

        public void Remove()
        {
            if (!_isRemoved)
            {
                _deleter.Invoke(_id);
                // The flag is set only after the callback returns, so if the callback throws, a
                // later Remove tries again; the callback's bool result is ignored.
                _isRemoved = true;
            }
        }

        #endregion

        #region Fields

        private DeleteById _deleter;
        private bool _isRemoved;
        private long _id;

        #endregion

        internal delegate bool DeleteById(long id);
    }
}
