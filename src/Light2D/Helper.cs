/*
 * Wraps delegates as IEqualityComparer and IComparer, so collections and sorts can use inline
 * equality, hash and ordering logic.
 */
using System.Collections.Generic;

namespace Light2D
{
    internal class GenericEqualityComparer<T> : IEqualityComparer<T>
    {
        System.Func<T, T, bool> distinct;
        System.Func<T, int> hash;

        public GenericEqualityComparer(System.Func<T, T, bool> distinct, System.Func<T, int> hash)
        {
            this.distinct = distinct;
            this.hash = hash;
        }

        public bool Equals(T x, T y)
        {
            // The same reference, or two nulls, counts as equal, and a single null counts as
            // unequal. As a result, the distinct delegate only ever receives two non-null values.
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;
            return distinct.Invoke(x, y);
        }
        public int GetHashCode(T obj)
        {
            // The hash delegate receives obj as it is, null included.
            return hash.Invoke(obj);
        }
    }

    internal class GenericComparer<T> : IComparer<T>
    {
        System.Func<T, T, int> comparer;

        public GenericComparer(System.Func<T, T, int> comparer)
        {
            this.comparer = comparer;
        }

        public int Compare(T x, T y)
        {
            return comparer.Invoke(x, y);
        }
    }
}
