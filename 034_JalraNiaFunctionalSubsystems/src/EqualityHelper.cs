/*
 * Gives classes a shared Equals and GetHashCode. Equals handles null, identity and type checks
 * before passing both objects, typed as T, to a comparer the caller supplies. Both GetHashCode
 * overloads fold element hashes into one value.
 */
using System;

namespace JalraNia.FunctionalSubsystems
{
    public static class EqualityHelper<T> where T : class
    {
        public delegate Boolean EqualityHelperComparer<S>(S obj1, S obj2);

        public static Boolean Equals(T firstObject, Object secondObject, EqualityHelperComparer<T> comparer)
        {
            if (secondObject == null)
                return false;
            if (Object.ReferenceEquals(firstObject, secondObject))
                return true;
            // as yields null for a non-T argument, so a wrong type returns false instead of
            // throwing.
            T secondT = (secondObject as T);
            if (secondT == null)
                return false;
            return comparer(firstObject, secondT);
        }

        /// <summary>
        /// Starts at 17 and multiplies by 23 before adding each element's hash. Null counts as 0,
        /// and no elements gives 17. For hashes a and b the result is (17*23+a)*23+b.
        /// </summary>
        public static int GetHashCode(params Object[] objects)
        {
            int hash = 17;

            foreach (Object obj in objects)
                hash = hash * 23 + ((obj != null) ? obj.GetHashCode() : 0);

            return hash;
        }

        /// <summary>
        /// Same fold over a typed array; a null array makes foreach throw.
        /// </summary>
        public static int GetHashCode<S>(S[] objects)
        {
            int hash = 17;

            foreach (S obj in objects)
                hash = hash * 23 + ((obj != null) ? obj.GetHashCode() : 0);

            return hash;
        }
    }
}
