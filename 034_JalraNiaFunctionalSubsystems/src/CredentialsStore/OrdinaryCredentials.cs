/*
 * Holds a serializable user name and password pair with value equality. Two instances are equal
 * when both strings match. The hash is built from the same two fields through EqualityHelper, so
 * equal instances hash alike. The properties leave both fields writable, so changing one changes
 * the hash of an instance already placed in a hash-based collection.
 */
using System;

namespace JalraNia.FunctionalSubsystems.CredentialsStore
{
    [Serializable]
    public class OrdinaryCredentials : Credentials
    {
        #region Поля

        protected String _user;

        protected String _password;

        #endregion

        #region Свойства

        public String User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        public String Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Stores both arguments as given, with no checks on them.
        /// </summary>
        public OrdinaryCredentials(String user, String password)
        {
            _password = password;
            _user = user;
        }

        #endregion

        #region Методы

        public override bool Equals(object obj)
        {
            // EqualityHelper settles the null, same-reference and wrong-type cases first, so the
            // lambda only sees two OrdinaryCredentials; string == compares ordinally and treats
            // two nulls as equal.
            return JalraNia.FunctionalSubsystems.EqualityHelper<OrdinaryCredentials>.Equals(this, obj, (OrdinaryCredentials o1, OrdinaryCredentials o2) 
                => o1.Password == o2.Password && o1.User == o2.User);
        }

        public override int GetHashCode()
        {
            // Hashes user, then password: the same fields Equals compares, as matching hashes for
            // equal objects require.
            return JalraNia.FunctionalSubsystems.EqualityHelper<OrdinaryCredentials>.GetHashCode(_user, _password);
        }

        #endregion
    }
}
