using System;
using System.Collections.Generic;

namespace dalraRa.ReportingCoreBase
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// True for reference types and for Nullable&lt;T&gt;, the types that accept null.
        /// </summary>
        public static bool IsNullable(this Type type)
        {
            return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
        }

        /// <summary>
        /// Replaces the items of the target with those of the source; items that can be cloned
        /// are cloned, so the two collections share no element.
        /// </summary>
        public static void CopyFrom<T>(this ICollection<T> target, IEnumerable<T> source)
        {
            target.Clear();
            foreach (T item in source)
            {
                target.Add(item is ICloneable cloneable ? (T)cloneable.Clone() : item);
            }
        }

        /// <summary>
        /// Cuts a sequence into arrays of size items; the last may be shorter.
        /// </summary>
        public static IEnumerable<T[]> Split<T>(this IEnumerable<T> items, int size)
        {
            if (size <= 0)
                throw new ArgumentOutOfRangeException(nameof(size));
            var chunk = new List<T>(size);
            foreach (T item in items)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    yield return chunk.ToArray();
                    chunk.Clear();
                }
            }
            if (chunk.Count > 0)
                yield return chunk.ToArray();
        }

        /// <summary>
        /// The position of the first item equal to value, or -1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, T value)
        {
            int index = 0;
            foreach (T item in items)
            {
                if (EqualityComparer<T>.Default.Equals(item, value))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
    }
}
