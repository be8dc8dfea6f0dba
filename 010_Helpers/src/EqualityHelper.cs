/*
 * Helpers for writing Equals and GetHashCode overrides. Equals handles null, the same reference
 * and a wrong type before calling the caller's comparer on two typed objects. Both hash overloads
 * combine element hashes starting from 17 and multiplying by 23 at each step.
 */
namespace Helpers
{
	public static class EqualityHelper<T> where T : class
	{
		public delegate bool EqualityHelperComparer<S>(S obj1, S obj2);
		public static bool Equals(T firstObject, object secondObject, EqualityHelperComparer<T> comparer)
		{
			if (secondObject == null)
				return false;

			if (firstObject == secondObject)
				return true;

			T second = secondObject as T;
			if (second == null)
				return false;

			return comparer(firstObject, second);
		}

		public static int GetHashCode(params object[] objects)
		{
			const int prime = 17;
			int hash = prime;
			foreach (var obj in objects)
			{
				// Null elements add 0, and the order of elements changes the result.
				hash = hash * 23 + (obj != null ? obj.GetHashCode() : 0);
			}
			return hash;
		}

		public static int GetHashCode<S>(S[] objects)
		{
			const int prime = 17;
			int hash = prime;
			foreach (var obj in objects)
			{
				hash = hash * 23 + (obj != null ? obj.GetHashCode() : 0);
			}
			return hash;
		}
	}
}
