using com.esri.lang;
using System;
using System.Collections.Generic;

namespace com.esri.util
{
    /// <summary>
    /// A HashSet restricted to com.esri.lang.Enum elements; holds no duplicates and its order does
    /// not follow the ordinal.
    /// </summary>
    internal sealed class EnumSet<T> : HashSet<T> where T : com.esri.lang.Enum
    {
        internal EnumSet()
        {
        }

        internal EnumSet(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Construct the EnumSet.
        /// </summary>
        internal static EnumSet<T> noneOf()
        {
            return new EnumSet<T>();
        }

        /// <summary>
        /// Construct the EnumSet from the given elements.
        /// </summary>
        internal static EnumSet<T> of(params T[] e)
        {
            // Duplicates among the arguments collapse to one element.
            return new EnumSet<T>(e);
        }

        /// <summary>
        /// Add the element to the set.
        /// </summary>
        internal void add(T element)
        {
            base.Add(element);
        }

        /// <summary>
        /// Returns a copy of the given set.
        /// </summary>
        internal static EnumSet<T> copyOf(EnumSet<T> vs)
        {
            // A new set, so later changes to either set do not affect the other.
            return new EnumSet<T>(vs);
        }

        /// <summary>
        /// Returns a string representation of this set.
        /// </summary>
        public override string ToString()
        {
            return TextUtilities.ToString(this);
        }
    }
}
