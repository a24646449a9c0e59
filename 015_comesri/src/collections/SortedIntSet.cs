/*
 * Keeps distinct ints in ascending order in the first size slots of an array and finds them by
 * binary search.
 */
using com.esri.util;
using System;

namespace com.esri.collections
{
    internal sealed class SortedIntSet
    {
        private int[] set;
        private int size;

        internal SortedIntSet() : this(4)
        {
        }

        internal SortedIntSet(int size)
        {
            set = new int[size];
        }

        internal SortedIntSet(int[] values)
        {
            set = ArrayUtilities.CopyOf(values, values.Length);
            size = values.Length;
            Array.Sort(set);
        }

        internal bool Add(int value)
        {
            // A miss gives the complement of the insertion point. For set [2, 5], adding 3
            // searches to -2, so idx is 1, 5 shifts right and 3 goes into slot 1. A value already
            // present returns false.
            int idx = Array.BinarySearch(set, 0, size, value);
            if (idx < 0)
            {
                idx = -idx - 1;
                if (size >= set.Length)
                {
                    // Doubles capacity when full. A set created with size 0 grows to 1 first.
                    set = ArrayUtilities.CopyOf(set, Math.Max(1, set.Length * 2));
                }
                int len = size - idx;
                if (len > 0)
                {
                    Array.Copy(set, idx, set, idx + 1, len);
                }
                set[idx] = value;
                size += 1;
                return true;
            }

            return false;
        }

        internal bool Contains(int value)
        {
            int idx = Array.BinarySearch(set, 0, size, value);
            return idx >= 0;
        }

        internal int[] ToArray()
        {
            // Copies only the live prefix, so spare capacity is never exposed.
            return ArrayUtilities.CopyOf(set, size);
        }
    }
}
