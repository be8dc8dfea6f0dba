using System.Collections.Generic;

namespace JalraNia.FunctionalSubsystems.CredentialsStore
{
    public class CredentialsStore
    {
        #region Интерфейс

        /// <summary>
        /// The store addresses accounts by an int index; the overload without an index returns the
        /// index it assigned.
        /// </summary>
        public interface ICredentialsStore
        {
            /// <summary>
            /// Сохраняет данные учётной записи и возвращает её индекс
            /// </summary>
            int SaveCredential(Credentials credentials);

            /// <summary>
            /// Возвращает все учётные записи, хранящиеся в хранилище
            /// </summary>
            ICollection<Credentials> GetAllCredentials();

            /// <summary>
            /// Возвращает учётную запись с указанным индексом
            /// </summary>
            Credentials TryFindCredentials(int idx);

            /// <summary>
            /// Сохраняет учётную запись, помечая её указанным индексом
            /// </summary>
            void SaveCredential(Credentials credentials, int idx);

            /// <summary>
            /// Удаляет учётную запись с указанным индексом
            /// </summary>
            void DeleteCredentials(int idx);
        }

        #endregion

        #region Реализация

        /// <summary>
        /// The outer class holds no state; it only hosts the interface.
        /// </summary>
        public CredentialsStore()
        {
        }

        #endregion
    }
}
