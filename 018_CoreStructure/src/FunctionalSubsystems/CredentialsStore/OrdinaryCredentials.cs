/*
 * Credentials made of a mutable user name and password, compared and hashed by both values through
 * EqualityHelper.
 */
using Helpers;

namespace CoreStructure.FunctionalSubsystems.CredentialsStore
{
    [System.Serializable]
    public class OrdinaryCredentials : Credentials
    {
        protected string _user;
        protected string _password;

        public string User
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

        public string Password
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

        public OrdinaryCredentials(string user, string password)
        {
            _password = password;
            _user = user;
        }

        public override bool Equals(object obj)
        {
            // Two instances are equal when both Password and User match.
            return EqualityHelper<OrdinaryCredentials>.Equals(this, obj, (o1, o2) => o1.Password == o2.Password && o1.User == o2.User);
        }

        public override int GetHashCode()
        {
            // The hash uses the current field values, so changing User or Password on an instance
            // already held in a hashed collection changes its hash.
            return EqualityHelper<OrdinaryCredentials>.GetHashCode(_user, _password);
        }
    }
}
