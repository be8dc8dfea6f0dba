/*
 * Static helpers for writing Equals and GetHashCode overrides. Equals settles null, same-reference
 * and wrong-type cases before passing two typed objects to a caller-supplied comparer, and the
 * GetHashCode overloads fold any number of values into one hash.
 */
namespace Schedules.Helpers
{
    public static class EqualityHelper<T> where T : class
    {
        public delegate bool EqualityHelperComparer<S>(S obj1, S obj2);

        public static bool Equals(T firstObject, object secondObject, EqualityHelperComparer<T> comparer)
        {
            if (secondObject == null)
                return false;

            // Comparing as object tests reference identity, so the same instance returns true
            // without calling the comparer.
            if (firstObject == secondObject)
                return true;

            if (!(secondObject is T))
                return false;

            return comparer.Invoke(firstObject, (T) secondObject);
        }

        public static int GetHashCode(params object[] objects)
        {
            int hash = 17;
            foreach (object obj in objects)
            {
                unchecked
                {
                    // Start at 17, then multiply by 23 and add each value's hash, with null
                    // counting as 0; unchecked makes overflow wrap instead of throwing. Example:
                    // one value hashing to 5 gives 17*23+5 = 396.
                    hash = (hash * 23) + ((obj != null) ? obj.GetHashCode() : 0);
                }
            }

            return hash;
        }

        public static int GetHashCode<S>(S[] objects)
        {
            int hash = 17;
            foreach (S obj in objects)
            {
                unchecked
                {
                    hash = (hash * 23) + ((obj != null) ? obj.GetHashCode() : 0);
                }
            }

            return hash;
        }
    }
}
