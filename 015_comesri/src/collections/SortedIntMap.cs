/*
 * A SortedDictionary with int keys that adds lookups reporting a miss through an out flag or a
 * default value.
 */
using System.Collections.Generic;

namespace com.esri.collections
{
    internal sealed class SortedIntMap<T> : SortedDictionary<int, T>
    {
        internal SortedIntMap(SortedIntMap<T> vs) : base(vs)
        {
        }

        internal SortedIntMap() : base()
        {
        }

        internal T Get(int i, out bool found)
        {
            found = TryGetValue(i, out T t);
            return t;
        }

        internal T GetOrDefault(int i)
        {
            return TryGetValue(i, out T t) ? t : default;
        }

        /// <summary>
        /// Hides the base Keys with a new array in ascending key order, copied on each read.
        /// </summary>
        internal new int[] Keys
        {
            get
            {
                int[] ret = new int[Count];
                base.Keys.CopyTo(ret, 0);
                return ret;
            }
        }
    }
}
