/*
 * Hands out upload tokens and keeps each one in a list until the token is disposed or all tokens
 * are invalidated together. Every list change runs under the public Locker object, so outside code
 * can lock that same object to hold off both issuing and invalidation.
 */
using System.Collections.Generic;
using CoreStructure.TransferTasksManagement;

namespace BackupManagement.TransferTaskManagement
{
    public class SimpleTokenRepository : ITokenRepository
    {
        public object Locker { get; } = new object();

        private readonly ICollection<SimpleUploadToken> _acceptedTokens = new List<SimpleUploadToken>();

        public ITransferToken GetUploadToken()
        {
            var token = new SimpleUploadToken();

            // This handler is attached before the token is listed, and disposing the token removes
            // it from the list under the same lock.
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

                // Tokens are marked invalid before the list is cleared, so a later disposal of one
                // of them only tries to remove an item that is no longer there, which List.Remove
                // ignores.
                _acceptedTokens.Clear();
            }
        }
    }
}
