using System;
using System.Collections.Generic;

namespace com.esri.util
{
    /// <summary>
    /// Array helpers of the converted code: copies that grow or shrink, appends, inserts,
    /// removals and splices that return new arrays, and in-place reversal and rotation of ranges.
    /// </summary>
    internal static class ArrayUtilities
    {
        /// <summary>
        /// {0, 1, ..., size - 1}.
        /// </summary>
        internal static int[] CountUp(int size)
        {
            int[] a = new int[size];
            for (int i = 0; i < size; i++)
                a[i] = i;
            return a;
        }

        /// <summary>
        /// A copy of the outer array and of every inner array (null rows stay null).
        /// </summary>
        internal static T[][] DeepClone<T>(this T[][] array)
        {
            T[][] r = new T[array.Length][];
            for (int i = 0; i < r.Length; i++)
                r[i] = (T[])array[i]?.Clone();
            return r;
        }

        /// <summary>
        /// A copy of the given length, cut off or padded with default values.
        /// </summary>
        internal static T[] CopyOf<T>(this T[] array, int newLength)
        {
            T[] r = new T[newLength];
            Array.Copy(array, r, Math.Min(newLength, array.Length));
            return r;
        }

        /// <summary>
        /// A copy of [from, to); past the end of the source it is padded with default values.
        /// </summary>
        internal static T[] CopyOfRange<T>(this T[] array, int from, int to)
        {
            T[] r = new T[to - from];
            Array.Copy(array, from, r, 0, Math.Min(to, array.Length) - from);
            return r;
        }

        /// <summary>
        /// A new array with the elements added at the end.
        /// </summary>
        internal static T[] Append<T>(this T[] array, params T[] elems)
        {
            T[] r = CopyOf(array ?? Array.Empty<T>(), (array?.Length ?? 0) + elems.Length);
            Array.Copy(elems, 0, r, r.Length - elems.Length, elems.Length);
            return r;
        }

        /// <summary>
        /// A new array with the element added at the end.
        /// </summary>
        internal static T[] Append<T>(this T[] array, T elem)
        {
            T[] r = CopyOf(array ?? Array.Empty<T>(), (array?.Length ?? 0) + 1);
            r[r.Length - 1] = elem;
            return r;
        }

        /// <summary>
        /// A new array with elem inserted at index.
        /// </summary>
        internal static T[] Insert<T>(T[] array, T elem, int index)
        {
            T[] r = new T[array.Length + 1];
            Array.Copy(array, 0, r, 0, index);
            r[index] = elem;
            Array.Copy(array, index, r, index + 1, array.Length - index);
            return r;
        }

        /// <summary>
        /// A new array without the element at index.
        /// </summary>
        internal static T[] Remove<T>(T[] array, int index)
        {
            T[] r = new T[array.Length - 1];
            Array.Copy(array, 0, r, 0, index);
            Array.Copy(array, index + 1, r, index, array.Length - index - 1);
            return r;
        }

        /// <summary>
        /// Removes every element that is the same object as elem (or equal, for values); tells
        /// whether anything was removed. The array is replaced only then.
        /// </summary>
        internal static bool Remove<T>(ref T[] array, T elem)
        {
            var kept = new List<T>(array.Length);
            foreach (T t in array)
            {
                bool same = typeof(T).IsValueType ? EqualityComparer<T>.Default.Equals(t, elem) : ReferenceEquals(t, elem);
                if (!same)
                    kept.Add(t);
            }
            if (kept.Count == array.Length)
                return false;
            array = kept.ToArray();
            return true;
        }

        /// <summary>
        /// A new array without the last count elements.
        /// </summary>
        internal static T[] DropLast<T>(int count, T[] array)
        {
            return CopyOf(array, Math.Max(0, array.Length - count));
        }

        /// <summary>
        /// A new array where deleteCount elements from start are replaced by insert.
        /// </summary>
        internal static T[] Splice<T>(T[] array, int start, int deleteCount, T[] insert)
        {
            T[] r = new T[array.Length - deleteCount + insert.Length];
            Array.Copy(array, 0, r, 0, start);
            Array.Copy(insert, 0, r, start, insert.Length);
            Array.Copy(array, start + deleteCount, r, start + insert.Length, array.Length - start - deleteCount);
            return r;
        }

        /// <summary>
        /// Reverses [start, end) in place; reversing [1,4) of {0,1,2,3,4} gives {0,3,2,1,4}.
        /// </summary>
        internal static void ReverseArrayRange<T>(this T[] array, int start, int end)
        {
            Array.Reverse(array, start, end - start);
        }

        /// <summary>
        /// Rotates [from, to) in place so the element at i moves to i + n (wrapping inside the
        /// range); n = -1 turns 0,3,2,1 into 3,2,1,0.
        /// </summary>
        internal static void RotateArrayRange<T>(this T[] array, int from, int to, int n)
        {
            int len = to - from;
            if (len <= 0)
                return;
            T[] copy = CopyOfRange(array, from, to);
            for (int i = 0; i < len; i++)
                array[from + (((i + n) % len) + len) % len] = copy[i];
        }

        internal static void Fill<T>(this T[] array, T value)
        {
            Array.Fill(array, value);
        }

        internal static bool Equals<T>(T[] a, T[] b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null || a.Length != b.Length)
                return false;
            var cmp = EqualityComparer<T>.Default;
            for (int i = 0; i < a.Length; i++)
                if (!cmp.Equals(a[i], b[i]))
                    return false;
            return true;
        }

        /// <summary>
        /// Whether a holds exactly the length bytes of b that start at offset.
        /// </summary>
        internal static bool Equals(byte[] a, byte[] b, long offset, long length)
        {
            return a.Length == length && offset + length <= b.Length && a.AsSpan().SequenceEqual(b.AsSpan((int)offset, (int)length));
        }

        internal static int HashCode<T>(T[] array)
        {
            if (array == null)
                return 0;
            int h = 1;
            foreach (T t in array)
                h = 31 * h + (t == null ? 0 : t.GetHashCode());
            return h;
        }

        internal static double[] ToDoubleArray(float[] array)
        {
            double[] r = new double[array.Length];
            for (int i = 0; i < array.Length; i++)
                r[i] = array[i];
            return r;
        }

        internal static T[][] RectangularArray<T>(int rows, int columns)
        {
            T[][] r = new T[rows][];
            for (int i = 0; i < rows; i++)
                r[i] = new T[columns];
            return r;
        }
    }
}
