/*
 * A HashSet that treats elements as equal only when they are the same reference, so distinct but
 * equal objects are all kept.
 */
using System.Collections.Generic;

namespace com.esri.collections
{
    internal sealed class IdentityHashSet<T> : HashSet<T>
    {
        internal IdentityHashSet() : base(new IdentityEqualityComparer<T>())
        {
        }

        /// <summary>
        /// This constructor passes the identity comparer, so the set built here compares by
        /// reference identity.
        /// </summary>
        internal IdentityHashSet(int capacity) : base(capacity, new IdentityEqualityComparer<T>())
        {
        }

        /// <summary>
        /// Elements are added one by one, so repeated references in the given collection collapse
        /// to one entry.
        /// </summary>
        internal IdentityHashSet(ICollection<T> elements) : base(new IdentityEqualityComparer<T>())
        {
            CollectionUtilities.AddRange(this, elements);
        }

        internal bool IsEmpty => Count == 0;

        public override string ToString()
        {
            return com.esri.util.TextUtilities.ToString(this);
        }

        /// <summary>
        /// Copies elements in the set's enumeration order, which HashSet does not tie to insertion
        /// order.
        /// </summary>
        internal T[] ToArray()
        {
            T[] dest = new T[Count];
            CopyTo(dest);
            return dest;
        }
    }
}
