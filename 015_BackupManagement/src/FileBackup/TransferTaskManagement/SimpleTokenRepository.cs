/*
 * Tracks every issued upload token in a list guarded by Locker. A token removes itself from the
 * list when disposed, and InvalidateTokens marks all tracked tokens invalid and then forgets them.
 */
using System.Collections.Generic;
using BackupManagement.TransferTaskManagement;
using CoreStructure.TransferTasksManagement;
using JetBrains.Annotations;

namespace FileBackup.TransferTaskManagement
{
    public class SimpleTokenRepository : ITokenRepository
    {
        private readonly ICollection<SimpleUploadToken> _acceptedTokens = new List<SimpleUploadToken>();

        [NotNull]
        public object Locker { get; } = new object();

        public ITransferToken GetUploadToken()
        {
            var token = new SimpleUploadToken();
            // The disposal handler takes the same lock, so removal cannot race with Add or the
            // invalidation loop; a token already cleared is simply not found.
            token.TokenDisposed += (sender, _) =>
            {
                lock (Locker)
                {
                    _acceptedTokens.Remove(sender as SimpleUploadToken);
                }
            };
            lock (Locker)
            {
                _acceptedTokens.Add(token);
            }

            return token;
        }

        public void InvalidateTokens()
        {
            lock (Locker)
            {
                foreach (var token in _acceptedTokens)
                {
                    token.IsValid = false;
                }
                _acceptedTokens.Clear();
            }
        }
    }
}
