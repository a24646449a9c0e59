/*
 * A List base class that adds uniqueness-checked adds, an IsEmpty test and bulk removal through
 * CollectionUtilities.RemoveAll.
 */
using System.Collections.Generic;

namespace com.esri.collections
{
    public abstract class SimpleList<T> : List<T>
    {

        protected SimpleList()
        {
        }

        protected SimpleList(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Uses Contains, so each add is a linear scan with default equality.
        /// </summary>
        internal void AddIfUnique(T i)
        {
            if (!Contains(i))
            {
                Add(i);
            }
        }

        internal void AddRangeIfUnique(ICollection<T> c)
        {
            foreach (T i in c)
            {
                AddIfUnique(i);
            }
        }

        internal bool IsEmpty => Count == 0;

        internal void RemoveAll(ICollection<T> toRemove)
        {
            CollectionUtilities.RemoveAll(this, toRemove);
        }
    }
}
